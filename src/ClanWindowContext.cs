/*
 * Drives the clan and tops window. It holds bindable properties and collections for the view, and
 * builds the tab set for each window mode. It moves between pages through ChangeState and Back,
 * which push and pop a page history whose last entry is CurrentPage. Setting PageType runs
 * OnChangePageTypeProperty, which derives ViewClan, IsMyClan and SelectedClan. Page openers send
 * server requests whose replies go to the root model's ClanModel, and LoadLeague rebuilds league
 * data into the root context's MyLeague. CurrentPage needs at least one ChangeState first, and
 * each Init method makes one.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using EZData;
using generated.com.albevex.orbix.clan.messages;
using IoC;
using Albevex.Serialization;
using ru.albevex.orbix.depend;
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.network;
using ru.albevex.orbix.settings;
using ru.albevex.orbix.socialNetworks;
using ru.albevex.orbix.unils.extensions;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.model;
using UnityEngine;

public class ClanWindowContext : Context, IInitialize
{
    /// <summary>
    /// Selects which tab set UpdatePages builds. Its numbering is separate from both PageTypeEnum
    /// and ClanWindowTabContext.TabType.
    /// </summary>
    public enum PageCollectionType
    {
        JoinClan = 0,
        MyClan = 1,
        ViewOtherClan = 2,
        Tops = 3
    }

    /// <summary>
    /// Page ids stored as int in PageType and pushed onto CallStack. OnChangePageTypeProperty and
    /// UpdateIsShowBack group them into view-clan pages and back-button pages.
    /// </summary>
    public enum PageTypeEnum
    {
        JoinClan = 1,
        CreateClan = 2,
        SearchClan = 3,
        ViewClanFromJoinClan = 4,
        ViewClanFromSearchClan = 5,
        GetSymbol = 6,
        EditClan = 7,
        MyClan = 8,
        Load = 9,
        ViewOtherClan = 10,
        BestClans = 11,
        BestPlayers = 12,
        Friends = 13,
        ViewClanFromBestClans = 14,
        LeagueTop = 15,
        LeagueMain = 16,
        LeagueNextLeague = 17
    }

    public static List<int> SendsRequestInClan = new List<int>();

    [Inject]
    public IConnection MainConnection { private get; set; }

    [Inject]
    public INdataContextFactory NdataContextFactory { protected get; set; }

    [Inject]
    public IProfiles Profiles { protected get; set; }

    [Inject]
    public ITopsDataManager TopsDataManager { protected get; set; }

    [Inject]
    public IFriendsTopDataManager FriendsTopDataManager { protected get; set; }

    [Inject]
    public IPlatformDependent PlatformDependent { get; set; }

    [Inject]
    public IShipsManager ShipsManager { get; set; }

    [Inject]
    public ICooldownManager CooldownManager { private get; set; }

    [Inject]
    public IClanConnection ClanConnection { private get; set; }

    /// <summary>
    /// Read from the singleton on each access, which is why LoadJoinsClans checks it for null
    /// before reading its state.
    /// </summary>
    private MainMenuController mmController
    {
        get { return MainMenuController.Instance; }
    }

    /// <summary>
    /// Holds the season countdown registered by StartCooldown until StopCooldown clears it. OnEnd
    /// leaves it set.
    /// </summary>
    private ICooldownItem cooldownItem;

    public int timeBeforeClanSeasonEnd;

    /// <summary>
    /// Id of the clan whose data was last asked for by a view opener or by OpenMyClan.
    /// </summary>
    public int LastGetClanId;

    /// <summary>
    /// Last phrase sent by SearchClan, used to skip a repeat request for the same text.
    /// </summary>
    private string lastSearchStr = string.Empty;

    /// <summary>
    /// Subscribes in the constructor so that every page change, including the first ChangeState,
    /// updates the derived flags.
    /// </summary>
    public ClanWindowContext()
    {
        PageTypeProperty.OnChange += OnChangePageTypeProperty;
    }

    // Backing field for IsCompleteLeague
    private readonly Property<bool> _privateIsCompleteLeagueProperty = new Property<bool>();

    public Property<bool> IsCompleteLeagueProperty
    {
        get { return _privateIsCompleteLeagueProperty; }
    }

    /// <summary>
    /// Set by GetLeaguePage when the league changed and the player has a league. It makes that
    /// method choose LeagueNextLeague, and OpenLeagueTopFromOk clears it.
    /// </summary>
    public bool IsCompleteLeague
    {
        get { return IsCompleteLeagueProperty.GetValue(); }
        set { IsCompleteLeagueProperty.SetValue(value); }
    }

    // Backing field for ClanSeasonEndsIn
    private readonly Property<string> _privateClanSeasonEndsInProperty = new Property<string>();

    public Property<string> ClanSeasonEndsInProperty
    {
        get { return _privateClanSeasonEndsInProperty; }
    }

    /// <summary>
    /// Countdown text, rewritten by OnTick on each cooldown tick.
    /// </summary>
    public string ClanSeasonEndsIn
    {
        get { return ClanSeasonEndsInProperty.GetValue(); }
        set { ClanSeasonEndsInProperty.SetValue(value); }
    }

    // Backing field for HaveChest
    private readonly Property<bool> _privateHaveChestProperty = new Property<bool>();

    public Property<bool> HaveChestProperty
    {
        get { return _privateHaveChestProperty; }
    }

    public bool HaveChest
    {
        get { return HaveChestProperty.GetValue(); }
        set { HaveChestProperty.SetValue(value); }
    }


    /// <summary>
    /// Works out which league page to open. It picks LeagueNextLeague when the league has changed
    /// and LeagueId is not 0, else LeagueTop when the root model reports InTheLeague, else
    /// LeagueMain. The flag is written through the root context's clan window and then read from
    /// this context's IsCompleteLeague. LoadLeague runs before the choice, so MyLeague is filled
    /// whichever page is picked.
    /// </summary>
    private PageTypeEnum GetLeaguePage()
    {
        this.GetRootContext().ClanWindow.IsCompleteLeague = TopsDataManager.IsLeagueChanged() &&
                                                            this.GetRootContext().Player.LeagueId != 0;
        
        LoadLeague();
        
        if (IsCompleteLeague)
        {
            return PageTypeEnum.LeagueNextLeague;
        }
        
        if (this.GetRootModel().InTheLeague)
        {
            return PageTypeEnum.LeagueTop;
        }
        
        return PageTypeEnum.LeagueMain;
    }

    // Backing field for Tabs
    private readonly Collection<ClanWindowTabContext> _privateTabs = new Collection<ClanWindowTabContext>(false);

    /// <summary>
    /// Tab descriptors shown in the window. UpdatePages replaces the whole set, and
    /// ClanWindowTabContext.SelectThisTab toggles IsOpen across it.
    /// </summary>
    public Collection<ClanWindowTabContext> Tabs
    {
        get { return _privateTabs; }
    }

    // Backing field for FacebookConnected
    private readonly Property<bool> _privateFacebookConnectedProperty = new Property<bool>();

    public Property<bool> FacebookConnectedProperty
    {
        get { return _privateFacebookConnectedProperty; }
    }

    /// <summary>
    /// Gates LoadTopsFriends. InitTops sets it from the current social network, and
    /// OnFacebookBtnClick sets it to true.
    /// </summary>
    public bool FacebookConnected
    {
        get { return FacebookConnectedProperty.GetValue(); }
        set { FacebookConnectedProperty.SetValue(value); }
    }

    /// <summary>
    /// Reports whether a countdown is held, not whether time is left, because OnEnd does not clear
    /// cooldownItem.
    /// </summary>
    public bool IsRunCooldown()
    {
        return cooldownItem != null;
    }

    /// <summary>
    /// Registers a countdown of the given length with the cooldown manager. It calls OnTick at once
    /// so the label is filled before the first tick arrives.
    /// </summary>
    public void StartCooldown(int timeBeforeClanSeasonEnd)
    {
        cooldownItem = CooldownManager.AddCooldown(timeBeforeClanSeasonEnd, OnTick, OnEnd);
        OnTick();
    }

    /// <summary>
    /// Remaining time is Duration minus ElapsedTime, truncated to an int before formatting. For
    /// example, 3600 and 1200.7 give 2399.
    /// </summary>
    private void OnTick()
    {
        float time = cooldownItem.Duration - cooldownItem.ElapsedTime;
        ClanSeasonEndsIn = AlbevexHelper.GetTime(((int) time), true, "{0}{1}{2}{3}");
    }

    /// <summary>
    /// When the season countdown ends, top clans are reloaded only if the main menu is currently in
    /// the tops window state.
    /// </summary>
    private void OnEnd()
    {
        if (mmController.CurrentState == MainMenuState.TopsWindow)
        {
            LoadTopsClans();
        }
    }

    /// <summary>
    /// Does nothing when no countdown is held, so it can be called more than once.
    /// </summary>
    public void StopCooldown()
    {
        if ((cooldownItem != null) && (CooldownManager != null))
        {
            CooldownManager.RemoveCooldown(cooldownItem);
            cooldownItem = null;
        }
    }

    /// <summary>
    /// Opens another player's clan. The page state is set first, then the single ViewClan tab is
    /// built.
    /// </summary>
    public void InitViewClan()
    {
        ChangeState(PageTypeEnum.ViewOtherClan);
        UpdatePages(PageCollectionType.ViewOtherClan);
    }

    /// <summary>
    /// Builds the three tops tabs and opens the league page chosen by GetLeaguePage. It then
    /// records whether the current social network is Facebook and marks the first tab, League, as
    /// open.
    /// </summary>
    public void InitTops()
    {
        UpdatePages(PageCollectionType.Tops);
        OpenLeagueTab();

        // Facebook counts only when the user is logged in to a social network and that network's
        // type is Facebook. Any other case sets the flag false.
        if (PlatformDependent.IsLoggedInSocialNetwork() && PlatformDependent.GetCurrentSocialNetwork().GetType() == SocialNetworkType.Facebook)
        {
            FacebookConnected = true;
        }
        else
        {
            FacebookConnected = false;
        }

        Tabs.GetItem(0).SelectThisTab();
    }

    /// <summary>
    /// Marks league, top clan, top player and friends data as dirty in both data managers.
    /// </summary>
    public void ClearTops()
    {
        TopsDataManager.IsLeaguesDirty = true;
        TopsDataManager.IsTopClansDirty = true;
        TopsDataManager.IsTopPlayersDirty = true;
        FriendsTopDataManager.IsTopFriendsDirty = true;
    }

    /// <summary>
    /// A ClanId of -1 sends the player to the join flow with three tabs. Any other id opens the
    /// own-clan page, asks the clan model for it and shows two tabs. LoadJoinsClans runs last, and
    /// it only sends a request when the JoinClan page was chosen.
    /// </summary>
    public void InitClan()
    {
        if (this.GetRootContext().Player.ClanId == -1)
        {
            ChangeState(PageTypeEnum.JoinClan);
            UpdatePages(PageCollectionType.JoinClan);
        }
        else
        {
            ChangeState(PageTypeEnum.MyClan);
            this.GetRootModel().ClanModel.GetMyClan();
            UpdatePages(PageCollectionType.MyClan);
        }

        LoadJoinsClans();
    }

    /// <summary>
    /// Clears Tabs and rebuilds them for the given mode, with the first tab of each set starting
    /// open. JoinClan gives three tabs, MyClan two, ViewOtherClan one and Tops three.
    /// </summary>
    public void UpdatePages(PageCollectionType type)
    {
        Tabs.Clear();

        switch (type)
        {
            case PageCollectionType.JoinClan:
                Tabs.Add(new ClanWindowTabContext()
                {
                    NameKey = "ClanJoinTab",
                    IsOpen = true,
                    Type = ClanWindowTabContext.TabType.JoinClan
                });
                Tabs.Add(new ClanWindowTabContext()
                {
                    NameKey = "ClanCreateTab",
                    IsOpen = false,
                    Type = ClanWindowTabContext.TabType.CreateClan
                });
                Tabs.Add(new ClanWindowTabContext()
                {
                    NameKey = "ClanSearchTab",
                    IsOpen = false,
                    Type = ClanWindowTabContext.TabType.SearchClan
                });
                break;
            case PageCollectionType.MyClan:
                Tabs.Add(new ClanWindowTabContext()
                {
                    NameKey = "ClanMyClanTab",
                    IsOpen = true,
                    Type = ClanWindowTabContext.TabType.MyClan
                });
                Tabs.Add(new ClanWindowTabContext()
                {
                    NameKey = "ClanSearchTab",
                    IsOpen = false,
                    Type = ClanWindowTabContext.TabType.SearchClan
                });
                break;
            case PageCollectionType.ViewOtherClan:
                Tabs.Add(new ClanWindowTabContext()
                {
                    NameKey = "ClanMemberViewClan",
                    IsOpen = true,
                    Type = ClanWindowTabContext.TabType.ViewClan
                });
                break;
            case PageCollectionType.Tops:
                Tabs.Add(new ClanWindowTabContext()
                {
                    NameKey = "TopLeaguesTab",
                    IsOpen = true,
                    Type = ClanWindowTabContext.TabType.League
                });
                Tabs.Add(new ClanWindowTabContext()
                {
                    NameKey = "TopPlayersTab",
                    IsOpen = false,
                    Type = ClanWindowTabContext.TabType.TopPlayers

                });
                Tabs.Add(new ClanWindowTabContext()
                {
                    NameKey = "TopClansTab",
                    IsOpen = false,
                    Type = ClanWindowTabContext.TabType.TopClans

                });
                break;
        }
    }

    /// <summary>
    /// Runs after property injection, so the injected factory is available here but not in the
    /// constructor. It builds the create-clan form context.
    /// </summary>
    public void OnInject()
    {
        CreateForm = NdataContextFactory.Build(() => new ClanCreateFormContext());
    }

    /// <summary>
    /// Recomputes the flags derived from the page. ViewClan is true on the three view-from pages,
    /// MyClan and ViewOtherClan. IsMyClan is true only on MyClan, which also points SelectedClan at
    /// the root context's MyClan.
    /// </summary>
    private void OnChangePageTypeProperty()
    {
        ViewClan = (PageType == (int) PageTypeEnum.ViewClanFromJoinClan)
                   || (PageType == (int) PageTypeEnum.ViewClanFromSearchClan)
                   || (PageType == (int) PageTypeEnum.ViewClanFromBestClans)
                   || (PageType == (int) PageTypeEnum.MyClan)
                   || (PageType == (int) PageTypeEnum.ViewOtherClan);
        IsMyClan = (PageType == (int) PageTypeEnum.MyClan);

        if (IsMyClan)
        {
            SelectedClan = this.GetRootContext().MyClan;
        }
    }

    /// <summary>
    /// Requests the join list only when the JoinClan page is current, Clans is still empty and the
    /// main menu is in the Clan state. Once the list is filled, later calls send nothing. The reply
    /// goes to the clan model.
    /// </summary>
    private void LoadJoinsClans()
    {
        if ((PageType == (int) PageTypeEnum.JoinClan) && (Clans.Count == 0) && mmController != null && mmController.CurrentState == MainMenuState.Clan)
        {
            MainConnection.SendMessage(new GetJoinClans(),
                                       (BasicCommand command) => this.GetRootModel().ClanModel.OnGetJoinClansFromServer(command));
        }
    }

    /*
    обновление вкладки лиг
    */
    [Inject]
    public IGameDataManager GameDataManager { protected get; set; }

    /// <summary>
    /// Rebuilds the root context's MyLeague for the player's league, and does nothing when LeagueId
    /// is 0. League data is looked up by LeagueId and LeagueId + 1, and a missing next league marks
    /// the current one as the last. Old leagues and bonuses are looked up by Rank instead.
    /// </summary>
    private void LoadLeague()
    {
        if (this.GetRootContext().Player.LeagueId != 0)
        {
            LeagueData league = GameDataManager.GetLeagueData(this.GetRootContext().Player.LeagueId);
            LeagueData nextLeague = GameDataManager.GetLeagueData(this.GetRootContext().Player.LeagueId + 1);
            RootContext root = this.GetRootContext();

            // LeagueRankRoman takes the first LeagueLevel characters of "III". Level 2 gives "II"
            // and level 0 an empty string, while a level above 3 makes Substring throw.
            LeagueContext mLeague = new LeagueContext
            {
                NameKey = league.NameKey,
                MinCups = league.MinCups,
                MaxCups = league.MaxCups,
                LeagueRankRoman = "III".Substring(0, league.LeagueLevel),
                SeasonEndTimeStr =
                    string.Format(Localization.Localize("LeagueEndSeasonLbl"), TopsDataManager.GetLeagueSeasonEndTime()),
                Icon = AlbevexHelper.GetLeagueIconNameBig(league.LeagueType),
                IsLastLeague = (nextLeague == null)
            };
            root.MyLeague = mLeague;

            // NextLeague is assigned only when a next league exists. The next-league bonus block
            // further down repeats the same check.
            if (nextLeague != null)
            {
                LeagueContext myNextLeague = root.MyLeague;
                LeagueContext nextLeagueContext =new LeagueContext()
                {
                    NameKey = nextLeague.NameKey,
                    Icon = AlbevexHelper.GetLeagueIconNameBig(nextLeague.LeagueType),
                    LeagueRankRoman = "III".Substring(0, nextLeague.LeagueLevel)

                };
                myNextLeague.NextLeague = nextLeagueContext;
            }

            #region OldLeagues

            // Lists up to four leagues below the current rank, or five when it is the last league,
            // skipping ranks of 0 or less. For rank 6 not last, i runs 2 to 5. For rank 3, only 1
            // and 2 are added. For rank 10 as the last league, i runs 5 to 9.
            this.GetRootContext().MyLeague.OldLeagues.Clear();
            for (int i = league.Rank - 4 - (this.GetRootContext().MyLeague.IsLastLeague ? 1 : 0); i < league.Rank; i++)
            {
                if (i > 0)
                {
                    Collection<LeagueContext> leagues = this.GetRootContext().MyLeague.OldLeagues;
                    LeagueContext newLeague = new LeagueContext()
                    {
                        NameKey = GameDataManager.GetLeagueData(i).NameKey,
                        Icon = AlbevexHelper.GetLeagueIconNameBig(GameDataManager.GetLeagueData(i).LeagueType),
                        LeagueRankRoman = "III".Substring(0, GameDataManager.GetLeagueData(i).LeagueLevel)
                    };
                    leagues.Add(newLeague);
                }
            }

            #endregion

            #region bonus

            // Each bonus list is cleared before it is refilled, so repeated LoadLeague calls do
            // not duplicate entries. Each resource becomes an icon named after its ResourceType,
            // with its amount.
            this.GetRootContext().MyLeague.Bonus.Clear();
            foreach (KeyValuePair<ResourceType, int> bonus in GameDataManager.GetLeagueBonus(league.Rank))
            {
                this.GetRootContext().MyLeague.Bonus.Add(new PriceContext
                                                         {
                                                             Icon = string.Format("Icon_Single_{0}", bonus.Key.ToString()),
                                                             Value = bonus.Value,
                                                             ColorPrice = GUIConfig.NORMAL

                    
                                                         });
            }

            // The champion bonus passes the league count from GetLeaguesCount as the rank.
            this.GetRootContext().MyLeague.BonusInChampion.Clear();
            foreach (KeyValuePair<ResourceType, int> bonus in GameDataManager.GetLeagueBonus(GameDataManager.GetLeaguesCount()))
            {
                this.GetRootContext().MyLeague.BonusInChampion.Add(new PriceContext
                                                                   {
                                                                       Icon = string.Format("Icon_Single_{0}", bonus.Key.ToString()),
                                                                       Value = bonus.Value,
                                                                       ColorPrice = GUIConfig.NORMAL

                    
                                                                   });
            }

            // Fills the next league's bonus from its Rank. This is skipped for the last league,
            // where NextLeague is not set here.
            if (nextLeague != null)
            {
                this.GetRootContext().MyLeague.NextLeague.Bonus.Clear();
                foreach (KeyValuePair<ResourceType, int> bonus in GameDataManager.GetLeagueBonus(nextLeague.Rank))
                {
                    this.GetRootContext().MyLeague.NextLeague.Bonus.Add(new PriceContext
                                                                        {
                                                                            Icon =
                                                                                string.Format("Icon_Single_{0}",
                                                                                              bonus.Key.ToString()),
                                                                            Value = bonus.Value,
                                                                            ColorPrice = GUIConfig.NORMAL

                    
                                                                        });
                }
            }

            #endregion

            // Resets the player's clan colour, then requests the league top once the league
            // context is built.
            this.GetRootContext().Player.ColorInClan = GUIConfig.NORMAL;
            TopsDataManager.GetLeagueTop();

            this.GetRootContext().MyLeague.BigIcon = AlbevexHelper.GetLeagueIconNameBig(league.LeagueType);
        }
    }

    private void LoadTopPlayers()
    {
        TopsDataManager.GetTopPlayers();
    }

    private void LoadTopsClans()
    {
        TopsDataManager.GetTopClans();
    }

    /// <summary>
    /// The friends top is requested only once Facebook is connected. OnFacebookBtnClick requests it
    /// unconditionally and then sets the flag.
    /// </summary>
    private void LoadTopsFriends()
    {
        if (FacebookConnected)
        {
            FriendsTopDataManager.GetTopFriends();
        }
    }

    public void OnFacebookBtnClick()
    {
        FriendsTopDataManager.GetTopFriends();
        FacebookConnected = true;
    }

    // Backing field for CreateForm
    public readonly VariableContext<ClanCreateFormContext> CreateFormEzVariableContext =
        new VariableContext<ClanCreateFormContext>(null);

    /// <summary>
    /// Assigned in OnInject, so it stays null until injection has run.
    /// </summary>
    public ClanCreateFormContext CreateForm
    {
        get { return CreateFormEzVariableContext.Value; }
        set { CreateFormEzVariableContext.Value = value; }
    }

    // Backing field for IsMyClan
    private readonly Property<bool> _privateIsMyClanProperty = new Property<bool>();

    public Property<bool> IsMyClanProperty
    {
        get { return _privateIsMyClanProperty; }
    }

    public bool IsMyClan
    {
        get { return IsMyClanProperty.GetValue(); }
        set { IsMyClanProperty.SetValue(value); }
    }

    // Backing field for PageType
    private readonly Property<int> _privatePageTypeProperty = new Property<int>();

    public Property<int> PageTypeProperty
    {
        get { return _privatePageTypeProperty; }
    }

    /// <summary>
    /// Page id as int. OnChangePageTypeProperty is subscribed to its change event, and ChangeState
    /// and Back are the writers here.
    /// </summary>
    public int PageType
    {
        get { return PageTypeProperty.GetValue(); }
        set { PageTypeProperty.SetValue(value); }
    }

    // Backing field for Clans
    private readonly Collection<ClanContext> _privateClans = new Collection<ClanContext>(false);

    /// <summary>
    /// Join-list clans; LoadJoinsClans requests them only while this is empty.
    /// </summary>
    public Collection<ClanContext> Clans
    {
        get { return _privateClans; }
    }

    // Backing field for TopClans
    private readonly Collection<ClanContext> _privateTopClans = new Collection<ClanContext>(false);

    public Collection<ClanContext> TopClans
    {
        get { return _privateTopClans; }
    }

    // Backing field for SearchClans
    private readonly Collection<ClanContext> _privateSearchClans = new Collection<ClanContext>(false);

    /// <summary>
    /// Search results; SearchClan clears them before each new request.
    /// </summary>
    public Collection<ClanContext> SearchClans
    {
        get { return _privateSearchClans; }
    }

    // Backing field for SelectedClan
    public readonly VariableContext<ClanContext> SelectedClanEzVariableContext =
        new VariableContext<ClanContext>(null);

    /// <summary>
    /// Clan shown on view pages. The view openers read its ClanId, so it must be set before they
    /// run.
    /// </summary>
    public ClanContext SelectedClan
    {
        get { return SelectedClanEzVariableContext.Value; }
        set { SelectedClanEzVariableContext.Value = value; }
    }

    // Backing field for IsShowBack
    private readonly Property<bool> _privateIsShowBackProperty = new Property<bool>();

    public Property<bool> IsShowBackProperty
    {
        get { return _privateIsShowBackProperty; }
    }

    /// <summary>
    /// Whether the back button shows, recomputed from CurrentPage after every ChangeState and Back.
    /// </summary>
    public bool IsShowBack
    {
        get { return IsShowBackProperty.GetValue(); }
        set { IsShowBackProperty.SetValue(value); }
    }

    // Backing field for ViewClan
    private readonly Property<bool> _privateViewClanProperty = new Property<bool>();

    public Property<bool> ViewClanProperty
    {
        get { return _privateViewClanProperty; }
    }

    public bool ViewClan
    {
        get { return ViewClanProperty.GetValue(); }
        set { ViewClanProperty.SetValue(value); }
    }

    // Backing field for SearchStr
    private readonly Property<string> _privateSearchStrProperty = new Property<string>();

    public Property<string> SearchStrProperty
    {
        get { return _privateSearchStrProperty; }
    }

    public string SearchStr
    {
        get { return SearchStrProperty.GetValue(); }
        set { SearchStrProperty.SetValue(value); }
    }

    // Backing field for TopPlayers
    private readonly Collection<TopPlayerContext> _privateTopPlayers = new Collection<TopPlayerContext>(false);

    public Collection<TopPlayerContext> TopPlayers
    {
        get { return _privateTopPlayers; }
    }

    // Backing field for TopFriends
    private readonly Collection<TopFriendContext> _privateTopFriends = new Collection<TopFriendContext>(false);

    public Collection<TopFriendContext> TopFriends
    {
        get { return _privateTopFriends; }
    }

    /// <summary>
    /// Page history. ChangeState appends to it, Back removes the last entry, and the last entry is
    /// CurrentPage.
    /// </summary>
    private List<PageTypeEnum> CallStack = new List<PageTypeEnum>();

    /// <summary>
    /// Back shows on EditClan, GetSymbol and the three view-from pages. It also shows on
    /// LeagueMain, but only when the root model reports InTheLeague.
    /// </summary>
    private void UpdateIsShowBack()
    {
        bool isShow = (CurrentPage == PageTypeEnum.EditClan)
                      || (CurrentPage == PageTypeEnum.ViewClanFromJoinClan)
                      || (CurrentPage == PageTypeEnum.ViewClanFromSearchClan)
                      || (CurrentPage == PageTypeEnum.ViewClanFromBestClans)
                      || (CurrentPage == PageTypeEnum.GetSymbol)
                      || ((CurrentPage == PageTypeEnum.LeagueMain) && (this.GetRootModel().InTheLeague));

        IsShowBack = isShow;
    }

    /// <summary>
    /// Plays the tap sound, clears the next-league flag and moves to LeagueTop.
    /// </summary>
    public void OpenLeagueTopFromOk()
    {
        mmController.SoundManager.PlayOnce(SoundTrigger.Button_Tap_1,true);
        IsCompleteLeague = false;
        ChangeState(PageTypeEnum.LeagueTop);
    }

    public void OpenLeagueMain()
    {
        ChangeState(PageTypeEnum.LeagueMain);
    }

    public void OpenCreateClanTab()
    {
        ChangeState(PageTypeEnum.CreateClan);
    }

    public void OpenJoinClanTab()
    {
        ChangeState(PageTypeEnum.JoinClan);
    }

    public void OpenSearchClanTab()
    {
        ChangeState(PageTypeEnum.SearchClan);
    }

    /// <summary>
    /// Each top-tab opener starts its data request before switching page.
    /// </summary>
    public void OpenBestClansTab()
    {
        LoadTopsClans();
        ChangeState(PageTypeEnum.BestClans);
    }

    public void OpenBestPlayersTab()
    {
        LoadTopPlayers();
        ChangeState(PageTypeEnum.BestPlayers);
    }

    public void OpenFriendsTab()
    {
        LoadTopsFriends();
        ChangeState(PageTypeEnum.Friends);
    }

    /// <summary>
    /// Goes to the page GetLeaguePage picks; that call also rebuilds MyLeague.
    /// </summary>
    public void OpenLeagueTab()
    {
        ChangeState(GetLeaguePage());
    }

    /// <summary>
    /// Records the clan id and requests its summary with SCOPE_ALL. It switches page without
    /// waiting for the reply, which the clan model handles. SelectedClan must be non-null.
    /// </summary>
    public void OpenViewClanFromSearchClan()
    {
        LastGetClanId = (int) SelectedClan.ClanId;
        MainConnection.SendMessage(new ClanSummaryRequest_Twin()
                                   {
                                       clanId = SelectedClan.ClanId,
                                       scope = Settings.SCOPE_ALL
                                   },
                                   (BasicCommand command) => this.GetRootModel().ClanModel.OnGetClanSummary(command));
        ChangeState(PageTypeEnum.ViewClanFromSearchClan);
    }

    /// <summary>
    /// Sends the same request as OpenViewClanFromSearchClan; only the page pushed differs.
    /// </summary>
    public void OpenViewClanFromJoinClan()
    {
        LastGetClanId = (int) SelectedClan.ClanId;
        MainConnection.SendMessage(new ClanSummaryRequest_Twin()
                                   {
                                       clanId = SelectedClan.ClanId,
                                       scope = Settings.SCOPE_ALL
                                   },
                                   (BasicCommand command) => this.GetRootModel().ClanModel.OnGetClanSummary(command));
        ChangeState(PageTypeEnum.ViewClanFromJoinClan);
    }
    /// <summary>
    /// Sends the same request again, but pushes the best-clans view page.
    /// </summary>
    public void OpenViewClanFromBestClans()
    {
        LastGetClanId = (int)SelectedClan.ClanId;
        MainConnection.SendMessage(new ClanSummaryRequest_Twin()
        {
            clanId = SelectedClan.ClanId,
            scope = Settings.SCOPE_ALL
        },
        (BasicCommand command) => this.GetRootModel().ClanModel.OnGetClanSummary(command));
        ChangeState(PageTypeEnum.ViewClanFromBestClans);
    }

    /// <summary>
    /// Uses the player's own ClanId and asks the clan model for the clan instead of sending a
    /// summary request here.
    /// </summary>
    public void OpenMyClan()
    {
        LastGetClanId = this.GetRootContext().Player.ClanId;
        this.GetRootModel().ClanModel.GetMyClan();
        ChangeState(PageTypeEnum.MyClan);
    }

    /// <summary>
    /// Hides any popup, pushes the page, then sets PageType, which runs OnChangePageTypeProperty.
    /// It updates the back button last, because that reads the new CurrentPage, so the push must
    /// come before UpdateIsShowBack. Opening the same page twice pushes a duplicate entry.
    /// </summary>
    public void ChangeState(PageTypeEnum newState)
    {
        MainMenuController.Instance.HidePopUpInWindow();
        CallStack.Add(newState);
        PageType = (int) newState;
        UpdateIsShowBack();
    }

    /// <summary>
    /// Drops the current page and restores PageType from the entry beneath it. With stack A, B, C
    /// the result is A, B, and PageType becomes B. PageType is set only when an entry remains.
    /// </summary>
    public void Back()
    {
        MainMenuController.Instance.HidePopUpInWindow();

        if (CallStack.Count > 0)
        {
            CallStack.RemoveAt(CallStack.Count - 1);
        }

        if (CallStack.Count > 0)
        {
            PageType = (int) CallStack[CallStack.Count - 1];
        }

        UpdateIsShowBack();
    }

    public void OnBackClick()
    {
        MainMenuController.Instance.SoundManager.PlayOnce(SoundTrigger.Button_Tap_1,true);
        Back();
    }

    public void OnClickGet()
    {
        ShipsManager.CollectClanAward();
    }

    /// <summary>
    /// Last entry of CallStack. Reading it with an empty stack throws, so a ChangeState must come
    /// first.
    /// </summary>
    public PageTypeEnum CurrentPage
    {
        get { return CallStack[CallStack.Count - 1]; }
    }

    /// <summary>
    /// Normalises the phrase: null becomes empty, and UTF-16 surrogate code units matched by \p{Cs}
    /// are removed. A search is sent only when the phrase is non-empty and differs from the last
    /// phrase sent, so searching "abc" twice sends one request. The start-search callback runs only
    /// while the SearchClan page is current.
    /// </summary>
    public void SearchClan()
    {
        
        mmController.SoundManager.PlayOnce(SoundTrigger.Button_Tap_1,true);

        if (SearchStr == null)
        {
            SearchStr = string.Empty;
        }
        SearchStr = Regex.Replace(SearchStr, @"\p{Cs}", string.Empty);

        if (!string.IsNullOrEmpty(SearchStr) && SearchStr != lastSearchStr)
        {
            SearchClans.Clear();
            if (CurrentPage == PageTypeEnum.SearchClan && ClanModel.onStartSearchClans != null)
            {
                ClanModel.onStartSearchClans();
            }

            // Asks for up to 100 results from offset 0; the reply goes to the clan model.
            MainConnection.SendMessage(new ListClansRequest_Twin
                                       {
                                           searchPhrase = SearchStr,
                                           limit = 100,
                                           offset = 0,
                                           reviewStates = new short[] { 0, 1 }

                                       },
                                       (BasicCommand command) => this.GetRootModel().ClanModel.OnGetSearchClans(command)
                );
            // Stored only after sending, so a phrase that was stripped to empty never replaces it.
            lastSearchStr = SearchStr;
        }
    }


}
