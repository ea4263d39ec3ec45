/*
 * Holds one clan's data as EZData bindable properties for the clan window UI, together with its
 * member list of PlayerContext entries, and turns UI actions on that clan into requests. Rank
 * changes, additions and removals edit Players in place and then call UpdateView, which notifies
 * ClanModel only when this clan is the local player's own. Join and Leave check the local player's
 * state from the root context before going through the clan connection, the main connection or a
 * confirmation dialog. Edit hands the window's selected clan to the create form. A change handler
 * on ClanTypeId keeps the localized ClanType text in step with it.
 */
using System;
using System.Collections.Generic;
using Albevex.Serialization;
using EZData;
using generated.com.albevex.orbix.clan.messages;
using generated.com.albevex.clanserver.messages.request;
using IoC;
using ru.albevex.orbix.network;
using ru.albevex.orbix.unils.extensions;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.world.model.buildings;
using src.Interfaces;
using UnityEngine;

/// <summary>
/// Each data field follows one pattern: a private EZData Property holds the value, a public
/// accessor exposes that Property for binding, and a plain property reads and writes through it so
/// bound views see every change.
/// </summary>
public class ClanContext : Context, IClanContext
{

    /// <summary>
    /// The clan connection carries joining and quitting, while MainConnect is used only for join
    /// requests to type 2 clans.
    /// </summary>
    [Inject]
    public IClanConnection ClanConnection { private get; set; }

    [Inject]
    public IConnection MainConnect { private get; set; }

    [Inject]
    public ConvertServerType ConvertServerType { private get; set; }

    [Inject]
    public IGameDataManager GameDataManager { get; set; }

    [Inject]
    public ru.albevex.orbix.world.managers.ICooldownManager CooldownManager { get; set; }

    [Inject]
    public ru.albevex.orbix.settings.ILocalCooldownManager LocalCooldownManager { get; set; }

    [Inject]
    public IProfiles Profiles { private get; set; }

    [Inject]
    public ISoundManager SoundManager { private get; set; }

    /// <summary>
    /// Resolved from the MainMenuController singleton on every access rather than injected.
    /// </summary>
    private MainMenuController mmController
    {
        get { return MainMenuController.Instance; }
    }

    public int InvitingPlayerId { get; set; }

    private readonly Property<int> _privateClanIdProperty = new Property<global::System.Int32>();
    public Property<int> ClanIdProperty
    {
        get { return _privateClanIdProperty; }
    }
    public int ClanId
    {
        get
        {
            return ClanIdProperty.GetValue();
        }
        set
        {
            ClanIdProperty.SetValue(value); 
        }
    }

    private readonly Property<int> _privateClanTypeIdProperty = new Property<global::System.Int32>();
    public Property<int> ClanTypeIdProperty
    {
        get { return _privateClanTypeIdProperty; }
    }
    public int ClanTypeId
    {
        get
        {
            return ClanTypeIdProperty.GetValue();
        }
        set
        {
            ClanTypeIdProperty.SetValue(value); 
        }
    }

    private readonly Property<string> _privateClanTypeProperty = new Property<global::System.String>();
    public Property<string> ClanTypeProperty
    {
        get { return _privateClanTypeProperty; }
    }
    public string ClanType
    {
        get
        {
            return ClanTypeProperty.GetValue();
        }
        set
        {
            ClanTypeProperty.SetValue(value); 
        }
    }

    private readonly Property<int> _privateMinRatingProperty = new Property<global::System.Int32>();
    public Property<int> MinRatingProperty
    {
        get { return _privateMinRatingProperty; }
    }
    public int MinRating
    {
        get
        {
            return MinRatingProperty.GetValue();
        }
        set
        {
            MinRatingProperty.SetValue(value); 
        }
    }

    private readonly Property<string> _privateNameProperty = new Property<global::System.String>();
    public Property<string> NameProperty
    {
        get { return _privateNameProperty; }
    }
    public string Name
    {
        get
        {
            return NameProperty.GetValue();
        }
        set
        {
            NameProperty.SetValue(value); 
        }
    }

    private readonly Property<string> _privateIconNameProperty = new Property<global::System.String>();
    public Property<string> IconNameProperty
    {
        get { return _privateIconNameProperty; }
    }
    public string IconName
    {
        get
        {
            return IconNameProperty.GetValue();
        }
        set
        {
            IconNameProperty.SetValue(value); 
        }
    }
    /// <summary>
    /// Leader lives in a VariableContext that starts as null, so bindings can follow the leader
    /// object when it is replaced.
    /// </summary>
    public readonly VariableContext<PlayerContext> LeaderEzVariableContext = new VariableContext<PlayerContext>(null);
    public PlayerContext Leader
    {
        get { return LeaderEzVariableContext.Value; }
        set { LeaderEzVariableContext.Value = value; }
    }

    private readonly Property<int> _privateMaxMembersProperty = new Property<global::System.Int32>();
    public Property<int> MaxMembersProperty
    {
        get { return _privateMaxMembersProperty; }
    }
    public int MaxMembers
    {
        get
        {
            return MaxMembersProperty.GetValue();
        }
        set
        {
            MaxMembersProperty.SetValue(value); 
        }
    }

    /// <summary>
    /// Join compares this count against the ClanMaxSize common value, and RemovePlayerFromId
    /// decrements it.
    /// </summary>
    private readonly Property<int> _privateCurrentMembersProperty = new Property<global::System.Int32>();
    public Property<int> CurrentMembersProperty
    {
        get { return _privateCurrentMembersProperty; }
    }
    public int CurrentMembers
    {
        get
        {
            return CurrentMembersProperty.GetValue();
        }
        set
        {
            CurrentMembersProperty.SetValue(value); 
        }
    }

    private readonly Property<int> _privateRatingProperty = new Property<global::System.Int32>();
    public Property<int> RatingProperty
    {
        get { return _privateRatingProperty; }
    }
    public int Rating
    {
        get
        {
            return RatingProperty.GetValue();
        }
        set
        {
            RatingProperty.SetValue(value); 
        }
    }

    private readonly Property<int> _privateWarsWonProperty = new Property<global::System.Int32>();
    public Property<int> WarsWonProperty
    {
        get { return _privateWarsWonProperty; }
    }
    public int WarsWon
    {
        get
        {
            return WarsWonProperty.GetValue();
        }
        set
        {
            WarsWonProperty.SetValue(value); 
        }
    }

    private readonly Property<string> _privateDescriptionProperty = new Property<global::System.String>();
    public Property<string> DescriptionProperty
    {
        get { return _privateDescriptionProperty; }
    }
    public string Description
    {
        get
        {
            return DescriptionProperty.GetValue();
        }
        set
        {
            DescriptionProperty.SetValue(value); 
        }
    }

    private readonly Property<bool> _privateIsVisibleJoinButtonProperty = new Property<global::System.Boolean>();
    public Property<bool> IsVisibleJoinButtonProperty
    {
        get { return _privateIsVisibleJoinButtonProperty; }
    }
    public bool IsVisibleJoinButton
    {
        get
        {
            return IsVisibleJoinButtonProperty.GetValue();
        }
        set
        {
            IsVisibleJoinButtonProperty.SetValue(value); 
        }
    }

    /// <summary>
    /// Computed rather than stored: each get builds a new Property holding a snapshot of whether
    /// the local player may join. That needs the player to have no clan (ClanId -1), this clan not
    /// to be type 3, and the player's Rating to reach MinRating. Example: ClanId -1, type 1, Rating
    /// 500, MinRating 400 gives true; the same player with Rating 350 gives false.
    /// </summary>
    public Property<bool> IsJoinProperty
    {
        get
        {
            var ret = new Property<bool>();
            ret.SetValue(this.GetRootContext().Player.ClanId == -1 && ClanTypeId != 3 && this.GetRootContext().Player.Rating >= MinRating);
            return ret;
        }
    }
    public bool IsJoin
    {
        get
        {
            return IsJoinProperty.GetValue();
        }
        set
        {
            IsJoinProperty.SetValue(value); 
        }
    }

    /// <summary>
    /// Also a fresh snapshot on each get: true when the local player's ClanId equals this clan's
    /// ClanId.
    /// </summary>
    public Property<bool> IsMyClanProperty
    {
        get
        {
            var ret = new Property<bool>();
            ret.SetValue(this.GetRootContext().Player.ClanId == ClanId);
            return ret;
        }
    }
    public bool IsMyClan
    {
        get
        {
            return IsMyClanProperty.GetValue();
        }
        set
        {
            IsMyClanProperty.SetValue(value); 
        }
    }

    /// <summary>
    /// Fresh snapshot on each get of the local player's own status, Leader or Co_Leader, whichever
    /// clan this context describes.
    /// </summary>
    public Property<bool> IsLeaderOrCoProperty
    {
        get
        {
            var ret = new Property<bool>();
            ret.SetValue(this.GetRootContext().Player.PlayerStatusInClan == PlayerContext.StatusInClan.Leader || this.GetRootContext().Player.PlayerStatusInClan == PlayerContext.StatusInClan.Co_Leader);
            return ret;
        }
    }
    public bool IsLeaderOrCo
    {
        get
        {
            return IsLeaderOrCoProperty.GetValue();
        }
        set
        {
            IsLeaderOrCoProperty.SetValue(value); 
        }
    }

    private readonly Property<string> _privateBtnLeaveSpriteNameProperty = new Property<global::System.String>();
    public Property<string> BtnLeaveSpriteNameProperty
    {
        get { return _privateBtnLeaveSpriteNameProperty; }
    }
    public string BtnLeaveSpriteName
    {
        get
        {
            return BtnLeaveSpriteNameProperty.GetValue();
        }
        set
        {
            BtnLeaveSpriteNameProperty.SetValue(value); 
        }
    }

    /// <summary>
    /// Searched linearly by the lookup helpers; the rank helpers change entries in place instead of
    /// replacing them.
    /// </summary>
    private readonly Collection<PlayerContext> _privatePlayers = new Collection<PlayerContext>(false);
    public Collection<PlayerContext> Players
    {
        get { return _privatePlayers; }
    }

    // Конструктор
    public ClanContext()
    {
        // Subscribing and then calling the handler once makes ClanType match the initial
        // ClanTypeId of 0, which GetClanTypeStr maps to an empty string.
        BtnLeaveSpriteName = GUIConfig.GREEN_BTN_SPRITE;
        ClanTypeIdProperty.OnChange += ClanTypeIdPropertyChange;
        ClanTypeIdPropertyChange();
    }

    private void ClanTypeIdPropertyChange()
    {
        ClanType = GetClanTypeStr(ClanTypeId);
    }

    /// <summary>
    /// Types 1, 2 and 3 each map to their own localization key; any other value, including the
    /// default 0, yields string.Empty.
    /// </summary>
    public static string GetClanTypeStr(int type)
    {
        switch (type)
        {
            case 1: return Localization.Localize("ClanTypeListPublic");
            case 2: return Localization.Localize("ClanTypeListInvite");
            case 3: return Localization.Localize("ClanTypeListClosed");
        }
        return string.Empty;
    }

    /// <summary>
    /// Returns the first member in list order with the given status, or null when none holds it.
    /// </summary>
    public PlayerContext GetPlayerFromRank(PlayerContext.StatusInClan rank)
    {
        for (var i = 0; i < Players.Count; i++)
        {
            if (Players.GetItem(i).PlayerStatusInClan == rank)
            {
                return Players.GetItem(i);
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the list position of the member with this id, or -1 when absent; the rank methods
    /// use the index to write back into the same entry.
    /// </summary>
    public int GetPlayerIndexFromId(int id)
    {
        for (var i = 0; i < Players.Count; i++)
        {
            if (Players.GetItem(i).Id == id)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Same linear scan as GetPlayerIndexFromId, but returns the member itself, or null.
    /// </summary>
    public PlayerContext GetPlayerFromId(int id)
    {
        for (var i = 0; i < Players.Count; i++)
        {
            if (Players.GetItem(i).Id == id)
            {
                return Players.GetItem(i);
            }
        }
        return null;
    }

    /// <summary>
    /// Fires the ClanModel summary callback only when this context is the local player's clan and a
    /// handler is attached; changes to other clans raise nothing.
    /// </summary>
    public void UpdateView()
    {
        if (ClanId == this.GetRootContext().Player.ClanId)
        {
            if (ClanModel.onUpdateClanSummary != null)
            {
                ClanModel.onUpdateClanSummary();
            }
        }
    }

    /// <summary>
    /// Appends without checking for an existing entry with the same id, then refreshes.
    /// </summary>
    public void AddPlayer(PlayerContext player)
    {
        Players.Add(player);
        UpdateView();
    }

    /// <summary>
    /// Moves the member's status one value lower in StatusInClan, only when that value is defined
    /// in the enum. An unknown id, or a status already at the lowest defined value, leaves the list
    /// unchanged, and UpdateView still runs either way.
    /// </summary>
    public void PromotedInRank(int id)
    {
        var playerIndex = GetPlayerIndexFromId(id);
        if (playerIndex != -1 && Enum.IsDefined(typeof(PlayerContext.StatusInClan), (PlayerContext.StatusInClan)((short)Players.GetItem(playerIndex).PlayerStatusInClan - 1)))
        {
            var rank = (PlayerContext.StatusInClan)((short)Players.GetItem(playerIndex).PlayerStatusInClan - 1);
            // If the new status is Leader or Co_Leader, the member who already holds it is first
            // moved one value up through LowerInRank, so the two no longer share it. The promoted
            // member cannot match this lookup because its status is still the old one.
            if (rank == PlayerContext.StatusInClan.Leader)
            {
                var newPlayer = GetPlayerFromRank(PlayerContext.StatusInClan.Leader);
                if (newPlayer != null)
                {
                    LowerInRank(newPlayer.Id);
                }
            }
            if (rank == PlayerContext.StatusInClan.Co_Leader)
            {
                var newPlayer = GetPlayerFromRank(PlayerContext.StatusInClan.Co_Leader);
                if (newPlayer != null)
                {
                    LowerInRank(newPlayer.Id);
                }
            }

            // Writes the list entry, then mirrors the change onto the root Player when the ids
            // match, so the local player's own status stays in step with the list.
            Players.GetItem(playerIndex).PlayerStatusInClan = rank;
            UpdateStatusInClan(id, rank);
        }
        UpdateView();
    }

    /// <summary>
    /// Mirror of PromotedInRank: adds one to the status value when the result is a defined enum
    /// value, otherwise changes nothing. UpdateView runs in every case, including the nested call
    /// from PromotedInRank, so one promotion can refresh twice.
    /// </summary>
    public void LowerInRank(int id)
    {
        var playerIndex = GetPlayerIndexFromId(id);
        if (playerIndex != -1 && Enum.IsDefined(typeof(PlayerContext.StatusInClan), (PlayerContext.StatusInClan)((short)Players.GetItem(playerIndex).PlayerStatusInClan + 1)))
        {
            var rank = (PlayerContext.StatusInClan)((short)Players.GetItem(playerIndex).PlayerStatusInClan + 1);
            Players.GetItem(playerIndex).PlayerStatusInClan = rank;
            UpdateStatusInClan(id, rank);
        }
        UpdateView();
    }

    /// <summary>
    /// Stores the icon name for bindings. For the local player's own clan it also pushes the icon
    /// onto the clan castle building of the loaded user planet, and with ClanId -1 the castle gets
    /// an empty icon instead. The null checks skip the castle while profiles or the planet are not
    /// loaded.
    /// </summary>
    public void SetClanIcon(string value)
    {
        IconName = value;
        if (ClanId == this.GetRootContext().Player.ClanId && Profiles != null && Profiles.UserProfile != null && Profiles.UserPlanet != null)
        {
            var clanCastle = (ClanCastleBuillding)Profiles.UserPlanet.GetBuilding(BuildingType.ClanCastle);
            clanCastle.InitClanIcon(ClanId != -1 ? value : string.Empty);
        }
    }

    /// <summary>
    /// Only the root Player is touched, and only when the id is the local player's; other members'
    /// status lives solely in Players.
    /// </summary>
    public void UpdateStatusInClan(int id, PlayerContext.StatusInClan rank)
    {
        if (id == this.GetRootContext().Player.Id)
        {
            this.GetRootContext().Player.PlayerStatusInClan = rank;
        }
    }

    /// <summary>
    /// Removal is by id, and an unknown id leaves the list as it is.
    /// </summary>
    public void RemovePlayerFromId(int id)
    {
        var player = GetPlayerFromId(id);
        if (player != null)
        {
            Players.Remove(player);
        }
        UpdateView();
        CurrentMembers--;
    }

    /// <summary>
    /// Records this clan as the window's selection and opens its view from whichever list page is
    /// showing; on any other page type only the selection changes.
    /// </summary>
    public void SelectClanInClanWindow()
    {
        mmController.SoundManager.PlayOnce(SoundTrigger.Button_Tap_1);

        this.GetRootContext().ClanWindow.SelectedClan = this;
        if (this.GetRootContext().ClanWindow.PageType == (int)ClanWindowContext.PageTypeEnum.JoinClan)
        {
            this.GetRootContext().ClanWindow.OpenViewClanFromJoinClan();
        }
        else if (this.GetRootContext().ClanWindow.PageType == (int)ClanWindowContext.PageTypeEnum.SearchClan)
        {
            this.GetRootContext().ClanWindow.OpenViewClanFromSearchClan();
        }
        else if (this.GetRootContext().ClanWindow.PageType == (int)ClanWindowContext.PageTypeEnum.BestClans)
        {
            this.GetRootContext().ClanWindow.OpenViewClanFromBestClans();
        }
    }

	/// <summary>
	/// Checks run in order: the local player needs a clan building, then CurrentMembers must be
	/// below ClanMaxSize. After that, clan types other than 2 join directly through the clan
	/// connection with the OnJoin login type, and type 2 asks for a request message instead.
	/// </summary>
	public void Join()
    {
        SoundManager.PlayOnce(SoundTrigger.Button_Tap_1);

        if (this.GetRootContext().Player.HaveClanBuilding == false)
        {
            mmController.ShowMessageRed(Localization.Localize("JoinNoClanMsg"));
            return;
        }

	    // Example: with ClanMaxSize 50, a clan at 50 members is refused and a clan at 49 proceeds.
	    if (CurrentMembers >= GameDataManager.GetCommonData("ClanMaxSize"))
	    {
	        mmController.ShowMessageRed(Localization.Localize("ClanFullError"));
            return;
	    }

        if (ClanTypeId != 2)
        {
            ClanConnection.Initialize(this.GetRootModel(), ClanLoginType.OnJoin, this, this.GetRootModel().ClanModel.OnClanEnterAccountReceived);
        }
        else
        {
            // SendsRequestInClan is a static list on ClanWindowContext shared by all clan
            // contexts, so a request already sent to this ClanId is refused even from another
            // ClanContext instance for the same clan.
            var isSendRequest = false;
            foreach (var clanId in ClanWindowContext.SendsRequestInClan)
            {
                if (clanId == ClanId)
                {
                    isSendRequest = true;
                    break;
                }
            }

            if (isSendRequest == false)
            {
                // The input box calls SendJoinRequest with the entered text when the player sends
                // it.
                this.GetRootContext().InputBox = new InputBoxContext()
                {
                    Message = Localization.Localize("ClanInviteMessageText"),
                    Title = Name,
                    OnSend = SendJoinRequest
                };
                mmController.ChangeState(MainMenuState.InputBox, true);
            }
            else
            {
                mmController.ShowMessageRed(Localization.Localize("ClanInviteAlreadySentMsg"));
            }
        }
    }

    /// <summary>
    /// The ClanId is recorded as requested before the message goes out, and the success text shows
    /// right away, before any answer. The request travels over the main connection, not the clan
    /// connection, and ClanModel.OnJoinResponse handles the reply.
    /// </summary>
    private void SendJoinRequest(string text)
    {
        mmController.ShowMessageWhite(Localization.Localize("ClanInviteSentSuccessMsg"));
        ClanWindowContext.SendsRequestInClan.Add(ClanId);
        MainConnect.SendMessage(new JoinRequest()
        {
            clanId = ClanId,
            text = text,
        }, this.GetRootModel().ClanModel.OnJoinResponse);
    }

    /// <summary>
    /// Explains why joining is unavailable, checking rating first. Below MinRating shows the rating
    /// message, otherwise a type other than 3 gets the locked message and type 3 gets the closed
    /// message.
    /// </summary>
    public void JoinDisable()
    {
        SoundManager.PlayOnce(SoundTrigger.Button_Tap_1);

        if (this.GetRootContext().Player.Rating < MinRating)
        {
            mmController.ShowMessageRed(Localization.Localize("ClanNotEnoughCups"));
        }
        else if (ClanTypeId != 3)
        {
            mmController.ShowMessageRed(Localization.Localize("ClanLockJoinMsg"));
        }
        else
        {
            mmController.ShowMessageRed(Localization.Localize("ClanClosedError"));
        }

    }

    /// <summary>
    /// Refused only for a Leader while Players holds more than one member. Example: a Leader with 3
    /// members gets false, and a Leader alone or any other rank gets true.
    /// </summary>
    public bool CanLeave()
    {
        return !(this.GetRootContext().Player.PlayerStatusInClan == PlayerContext.StatusInClan.Leader && Players.Count > 1);
    }

    /// <summary>
    /// CanLeave is checked again inside the confirmation callback because the list or status may
    /// change while the dialog is open. The quit request goes through the clan connection with
    /// ClanModel.OnQuitClan as handler.
    /// </summary>
    public void Leave()
    {
        if (CanLeave() == false)
        {
            mmController.ShowMessageRed(Localization.Localize("ClanLeaderExitDeniedMessage"));
            return;
        }

        SoundManager.PlayOnce(SoundTrigger.Button_Tap_1);
        mmController.ShowClanLeave(() =>
        {
            if (CanLeave() == false)
            {
                mmController.ShowMessageRed(Localization.Localize("ClanLeaderExitDeniedMessage"));
            }
            else
            {
                ClanConnection.SendMessage(new QuitClanRequest(), this.GetRootModel().ClanModel.OnQuitClan);
            }
            ClanId = -1;
            SoundManager.PlayOnce(SoundTrigger.Button_Tap_1);
            mmController.BackToRoot();
        });
    }

    /// <summary>
    /// Fills the create form from the window's SelectedClan, which need not be this context, and
    /// switches the window to the EditClan page.
    /// </summary>
    public void Edit()
    {
        SoundManager.PlayOnce(SoundTrigger.Button_Tap_1);
        this.GetRootContext().ClanWindow.CreateForm.Init(this.GetRootContext().ClanWindow.SelectedClan);
        this.GetRootContext().ClanWindow.ChangeState(ClanWindowContext.PageTypeEnum.EditClan);
    }

}
