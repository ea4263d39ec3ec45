/*
 * Sets up a single scene-wide object that builds the root data context and every window context
 * hung off it, then hands that context to the view. Start runs injection and then Init. Init
 * builds the player contexts first, then the window contexts, binds the view, and subscribes to
 * clan and planet-load events. Later handlers keep the chat and the clan state in line with
 * changes to the player's clan and reset enemy data on each planet load.
 */
using Assets.Common.Extensions;
using Assets.GUI.src.ndata;
using IoC;
using ru.albevex.orbix.settings;
using ru.albevex.orbix.unils.extensions;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.managers;
using UnityEngine;
using src.Windows.ShopUnits;
using src.Windows.BattleDeckSettings;

public class RootModel : MonoBehaviour
{
    /// <summary>
    /// Static handle to the first RootModel created. Awake assigns it, and later copies destroy
    /// themselves.
    /// </summary>
    public static RootModel instance;
    public RootContext rootContext;
    /// <summary>
    /// The view that receives rootContext in Init. It is not assigned anywhere here, so it must be
    /// set before Init runs.
    /// </summary>
    public NguiRootContext view;

    public RootModel()
    {
    }

    /// <summary>
    /// A LeagueId of 0 means the player is in no league, so any other value reads as true.
    /// </summary>
    public bool InTheLeague
    {
        get { return this.GetRootContext().Player.LeagueId != 0; }
    }

    [Inject]
    public INdataContextFactory NdataContextFactory { protected get; set; }

    [Inject]
    public IGameManager GameManager { get; set; }

    [Inject]
    public ClanModel ClanModel { get; set; }


    [Inject]
    public ClanContext ClanContext { protected get; set; }


    [Inject]
    public ChatModel ChatModel { get; set; }


    [Inject]
    public ConvertServerType ConvertServerType { private get; set; }

    [Inject]
    public IUserProfileManager UserProfileManager { get; set; }

    [Inject]
    public IEnemyProfileManager EnemyProfileManager { get; set; }

    private void Awake()
    {
        // If a RootModel already exists, this copy logs an error and removes its own component, so
        // instance keeps pointing at the first one.
        if (instance != null)
        {
            Debug.LogError("лишний RootModel");
            Destroy(this);
            return;
        }
		instance = this;
    }

    private void Start()
    {
       // Injection has to run before Init, because Init uses the injected factory, game manager,
       // chat model and clan model straight away.
       this.Inject();
       this.Init();
    }

    public void Init()
    {
        // rootContext must exist before anything else, since every later step assigns its windows
        // onto it.
        this.rootContext = this.NdataContextFactory.Build<RootContext>(() => new RootContext(this)); 

        // The player contexts are loaded early because LoadAttackUI copies Player and
        // PlayerOfCurrentPlanet into the attack contexts, and the clan-id subscription below reads
        // Player.
        LoadPlayer();

        this.rootContext.BuildingInfoWindow = this.NdataContextFactory.Build(() => new WindowInfoContext());

        this.rootContext.AlchemistWindow = this.NdataContextFactory.Build(() => new AlchemistWindowContext());
        this.rootContext.ArmoryWindow = this.NdataContextFactory.Build(() => new ArmoryWindowContext());

        this.rootContext.SettingsWindow = this.NdataContextFactory.Build(() => new SettingsWindowContext());
        this.rootContext.BuyResourceWindow = this.NdataContextFactory.Build(() => new BuyResourceWindowContext());

        this.rootContext.WindowInfoCard = this.NdataContextFactory.Build(() => new WindowInfoCardContext());

        this.rootContext.WindowPvpBet = this.NdataContextFactory.Build(() => new WindowPvpBetContext());

        this.rootContext.ShipsBoard = this.NdataContextFactory.Build(() => new ShipsBoardContext());
        this.rootContext.ShipInfo = this.NdataContextFactory.Build(() => new ShipInfoContext());
        this.rootContext.OpenShepContext = this.NdataContextFactory.Build(() => new OpenShepContext());
        this.rootContext.ChangeWeapon = this.NdataContextFactory.Build(() => new ChangeWeaponContext());

        this.rootContext.WindowBattleCards = this.NdataContextFactory.Build(() => new WindowBattleCardsContext());
        this.rootContext.VisitBattleCards = this.NdataContextFactory.Build(() => new VisitBattleCardsContext());

        this.rootContext.WindowSpaceships = this.NdataContextFactory.Build(() => new AttackMenuContext());

        this.rootContext.WindowChestShop = this.NdataContextFactory.Build(() => new WindowChestShopContext());


        // The settings window is initialised before the view gets the context, so its first
        // binding already sees the initialised values.
        this.rootContext.SettingsWindow.Init();
        this.view.SetContext(this.rootContext);

        this.LoadDefLogWindow();
        this.LoadClanWindow();
        this.LoadChat();
        this.LoadShop();
        this.LoadAttackUI();
        this.LoadShopUnits();
        this.LoadBattleDeckSetting();

        this.LoadDebugWindow();

        this.LoadClanAwardWindow();

        this.LoadMissions();

        this.LoadNameInputBox();

        this.rootContext.DialogWindow = this.NdataContextFactory.Build(() => new DialogWindowContext());
        this.rootContext.DiaologGoogleConnect = this.NdataContextFactory.Build(() => new DiaologGoogleConnectContext());

        // The edit shop and the edit-mode info windows are only built when Settings.IS_EDIT_MODE
        // is set. Otherwise those rootContext members are never assigned here.
        if (Settings.IS_EDIT_MODE)
        {
            LoadEditShop();
            LoadEditModeWindowInfo();
        }

        // The handlers are subscribed last because both of them use rootContext.Chat, which exists
        // only after LoadChat.
        this.rootContext.Player.ClanIdProperty.OnChange += OnChangePlayerClanId;
        this.rootContext.MyClanEzVariableContext.OnChange += OnChangeMyClan;

        this.GameManager.OnBeforePlanetLoaded += OnBeforePlanetLoaded;
        this.GameManager.OnAfterPlanetLoaded += OnAfterPlanetLoaded;
    }

    private void LoadNameInputBox()
    {
        rootContext.NameInputBox = NdataContextFactory.Build(() => new NameInputBoxContext());
        rootContext.ReloginWindow = NdataContextFactory.Build(() => new ReloginContext());
    }

    private void LoadClanAwardWindow()
    {
        rootContext.ClanAwardNotificationWindow = NdataContextFactory.Build(() => new ClanAwardNotificationWindowContext());
    }

    private void LoadMissions()
    {
        rootContext.MissionWin = NdataContextFactory.Build(() => new MissionWinContext());
    }

    private void LoadEditModeWindowInfo()
    {
        rootContext.EditModeInfoWindow = NdataContextFactory.Build(() => new EditModInfoWindowContext());
        rootContext.EditModeUnitsWindow = NdataContextFactory.Build(() => new EditModUnitsWindowContext());
        rootContext.EditModReplayWindow = NdataContextFactory.Build(() => new EditModReplayWindowContext());
        rootContext.EditModCardsWindow = NdataContextFactory.Build(() => new EditModCardsWindowContext());
        rootContext.EditModeHubWindow = NdataContextFactory.Build(() => new EditModeHubContext());
    }

    private void LoadDebugWindow()
    {
        // Unlike the other windows, this one is created directly rather than through
        // NdataContextFactory.
        rootContext.DebugWindow = new DebugWindowContext();
        
        // Five pages filter the log by OrbixLogType: Error, Log, Warning, Connect and All. Only
        // Error and Warning get their own colours.
        var p1 = new DebugPageContext() {Name = "Error", ColorMsg = Color.red, logType = OrbixLogType.Error};
        var p2 = new DebugPageContext() {Name = "Log", ColorMsg = GUIConfig.NORMAL, logType = OrbixLogType.Log};

        var p3 = new DebugPageContext()
            {Name = "Warning", ColorMsg = Color.yellow, logType = OrbixLogType.Warning};

        var p4 = new DebugPageContext()
            {Name = "Connect", ColorMsg = GUIConfig.NORMAL, logType = OrbixLogType.Connect};

        var p5 = new DebugPageContext() {Name = "all", ColorMsg = GUIConfig.NORMAL, logType = OrbixLogType.All};

        rootContext.DebugWindow.Pages.Add(p1);
        rootContext.DebugWindow.Pages.Add(p2);
        rootContext.DebugWindow.Pages.Add(p3);
        rootContext.DebugWindow.Pages.Add(p4);
        rootContext.DebugWindow.Pages.Add(p5);

        // The Error page is selected first, so the window opens on errors.
        rootContext.DebugWindow.SelectPage(p1);

        // Three fixed entries fill the window's mail list, and the first is selected.
        DebugMailItemContext mail1 =new DebugMailItemContext(){ShortName = "tester one", Email = "tester.one@mail.example"};
        DebugMailItemContext mail2 =new DebugMailItemContext(){ShortName = "tester two", Email = "tester.two@mail.example"};
        DebugMailItemContext mail3 =new DebugMailItemContext(){ShortName = "tester three", Email = "tester.three@mail.example"};

        rootContext.DebugWindow.Emails.Add(mail1);
        rootContext.DebugWindow.Emails.Add(mail2);
        rootContext.DebugWindow.Emails.Add(mail3);

        rootContext.DebugWindow.SelectMail(mail1);
    }

    private void OnAfterPlanetLoaded()
    {
        // The flag makes shop notifications initialise once, on the first planet load. The ship
        // and battle-card counts below are refreshed on every load.
        if (!this.rootContext.Shop.IsInitedNotifications)
        {
            this.rootContext.Shop.InitNotifications();
        }

        this.rootContext.ShipsBoard.CalcArrivedShipCount();
        this.rootContext.ShipsBoard.InitNotification();
        this.rootContext.WindowBattleCards.InitNotification(true);
    }

    private void OnBeforePlanetLoaded()
    {
        // Runs before each planet load, so enemy profiles from the previous planet are not carried
        // over.
        this.EnemyProfileManager.Clear();
    }

    private void LoadShopUnits()
    {
        this.rootContext.ShopUnits = this.NdataContextFactory.Build(() => new ShopUnitWindowContext());
    }

    private void LoadBattleDeckSetting()
    {
        this.rootContext.BattleDeckSetting = this.NdataContextFactory.Build(() => new BattleDeckSettingContext());
    }

    private void LoadPlayer()
    {
        // The player's own context is built with false and with its experience and rating hints
        // hidden, then filled by LoadPlayer.
        this.rootContext.Player = this.NdataContextFactory.Build(() =>
        {
            var context = new PlayerContext(false);
            context.ExperienceHintVisible = false;
            context.RatingHintVisible = false;

            return context;
        });
        this.rootContext.Player.LoadPlayer();

        // A second PlayerContext, built with true, holds the owner of the planet currently loaded
        // and is filled by LoadEnemyPlayer.
        this.rootContext.PlayerOfCurrentPlanet = this.NdataContextFactory.Build(() => new PlayerContext(true));
        this.rootContext.PlayerOfCurrentPlanet.LoadEnemyPlayer();
    }

    private void LoadAttackUI()
    {
        // The attack context shares the two PlayerContext objects that LoadPlayer built, rather
        // than copies of them, while the PVP attack context shares only the current-planet player.
        this.rootContext.Attack = this.NdataContextFactory.Build(() =>
        {
            var context = new AttackContext()
            {
                Player = this.rootContext.Player,
                PlayerOfCurrentPlanet = this.rootContext.PlayerOfCurrentPlanet
            };
            return context;
        });

        this.rootContext.AttackPVP = this.NdataContextFactory.Build(() =>
        {
            var context = new AttackPVPContext()
            {
                PlayerOfCurrentPlanet = this.rootContext.PlayerOfCurrentPlanet
            };
            return context;
        });
    }

    private void LoadChat()
    {
        this.rootContext.Chat = this.NdataContextFactory.Build(() => new ChatContext());
        // Gives ChatModel references back to this model and its context, which it has no other way
        // of getting here.
        this.ChatModel.rootContext = this.rootContext;
        this.ChatModel.rootModel = this;
    }

    private void LoadShop()
    {
        this.rootContext.Shop = this.NdataContextFactory.Build(() => new ShopContext());
    }

    private void LoadEditShop()
    {
        this.rootContext.EditModeShop = this.NdataContextFactory.Build(() => new EditModeShopContext());
    }

    private void LoadDefLogWindow()
    {
        this.rootContext.AttackNotificationWindow = this.NdataContextFactory.Build(() => new AttackNotificationContext());
        this.rootContext.DefLogWindow = this.NdataContextFactory.Build(() => new DefLogWindowContext());
        // The defence log window is put on its log tab when it is created.
        this.rootContext.DefLogWindow.OpenLogTab();
    }

    private void LoadClanWindow()
    {
        this.rootContext.ClanWindow = this.NdataContextFactory.Build(() =>
        {
            var context = new ClanWindowContext();
            return context;
        });

        // ClanContext takes whatever rootContext.MyClan holds at this moment. A later change to
        // MyClan is handled by OnChangeMyClan, not by this assignment.
        this.ClanContext = this.rootContext.MyClan;
    }

    private void OnChangePlayerClanId()
    {
        // A ClanId of -1 means the player has left or has no clan. The clan chat page is then
        // emptied, and listeners are told through OnClearItemsMsg.
        if (this.rootContext.Player.ClanId == -1)
        {
            this.rootContext.Chat.ClanChatPage.Messages.Clear();
            ChatContext.OnClearItemsMsg.TryCall(ChatPageContext.PageType.clan);
        }
        // Set on every clan-id change, including joining a clan, so ClanModel reloads the player's
        // clan.
        this.ClanModel.isReloadMyClan = true;
    }

    private void OnChangeMyClan()
    {
        this.rootContext.Chat.MyClan = this.rootContext.MyClan;

        // Mirrors MyClan into the chat context, along with a flag that is true when there is no
        // clan.
        rootContext.Chat.IsNullMyClan = rootContext.Chat.MyClan == null;
    }
}
