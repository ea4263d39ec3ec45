/*
 * Represents one bindable popup button and carries out its action when clicked. Whoever builds the
 * button sets Type, the player id and, where needed, ClanId. OnClick plays the tap sound, hides
 * the popup and clears its bound id, then dispatches on Type to the clan model, the main menu
 * controller, the game manager or the friends manager. OnClickCustom is a separate entry point
 * that only runs customAction.
 */
using EZData;
using ru.albevex.orbix.unils.extensions;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.managers;
using UnityEngine;
using IoC;
using Debug = UnityEngine.Debug;

public class PopUpBtnContext : Context
{
    /// <summary>
    /// Taken from the root model once in the constructor and used only by the visit action.
    /// </summary>
    readonly IGameManager gameManager;
    public delegate void CustomAction();
    /// <summary>
    /// Selects the branch that OnClick runs; a Type field that was never set holds the enum
    /// default, PlayerProfile.
    /// </summary>
    public enum PopUpBtnType
    {
        PlayerProfile,
        PlayerVisit,
        PlayerKickOut,
        PlayerPromoteToElder,
        PlayerPromToLeader,
        PlayerDemToElder,
        PlayerPromToColead,
        PlayerDemoteToMember,
        ClanVisit,
        PlayerAtack,
        ClanInvite,
        SendMail
    }

    #region Properties Binded

    /// <summary>
    /// Each bound value pairs a private Property holder with a typed wrapper whose getter and
    /// setter go through GetValue and SetValue, so bindings see every write.
    /// </summary>
    private readonly Property<int> _privateidProperty = new Property<int>();

    public Property<int> idProperty
    {
        get
        {
            return this._privateidProperty;
        }
    }

    /// <summary>
    /// Player id used by the visit, kick, rank, invite and mail actions; VisitPlanet receives it as
    /// a string.
    /// </summary>
    public int id
    {
        get
        {
            return this.idProperty.GetValue();
        }
        set
        {
            this.idProperty.SetValue(value);
        }
    }

    private readonly Property<string> _privateNameBtnProperty = new Property<string>();

    public Property<string> NameBtnProperty
    {
        get
        {
            return this._privateNameBtnProperty;
        }
    }

    public string NameBtn
    {
        get
        {
            return this.NameBtnProperty.GetValue();
        }
        set
        {
            this.NameBtnProperty.SetValue(value);
        }
    }
    private readonly Property<int> _privatePriceProperty = new Property<int>();

    public Property<int> PriceProperty
    {
        get
        {
            return this._privatePriceProperty;
        }
    }

    public int Price
    {
        get
        {
            return this.PriceProperty.GetValue();
        }
        set
        {
            this.PriceProperty.SetValue(value);
        }
    }
    #endregion

    /// <summary>
    /// Read on each access, so every call reaches the current MainMenuController.Instance.
    /// </summary>
    private MainMenuController mmController
    {
        get { return MainMenuController.Instance; }
    }
    /// <summary>
    /// Injected property that is read only inside the SendMail callback, at the moment a message is
    /// sent.
    /// </summary>
    [Inject]
    public IFriendsManager FriendsManager { private get; set; }

    public PopUpBtnContext()
    {
        // The root model's GameManager is captured once here, so a later change on the root model
        // is not seen by this button.
        gameManager = this.GetRootModel().GameManager;               
    }

    public void OnClick()
    {
        mmController.SoundManager.PlayOnce(SoundTrigger.Button_Tap_1);
        // These steps run before the switch for every Type, so the popup is already closed when an
        // action opens another dialog.
        mmController.HidePopUpInWindow();
        mmController.LastBindPopUpInWindowID = null;
        
        switch (Type)
        {
            case (PopUpBtnType.PlayerProfile):
                Debug.LogWarning("PlayerProfile");
                mmController.Back();
                break;

            case (PopUpBtnType.PlayerVisit):
                mmController.ChatSwitcher.Hide();
                mmController.Back();
                gameManager.VisitPlanet(id.ToString());
                break;

            case (PopUpBtnType.PlayerKickOut):
                // The kick and the Back call run only if the confirmation dialog invokes this
                // callback.
                mmController.ShowPlayerKikOut(() =>
                {
                    Debug.LogWarning("PlayerKickOut");
                    this.GetRootModel().ClanModel.KickoutPlayerFromClan(id);
                    mmController.Back();
                });
                break;

            // The four rank branches only log and forward id with the target status to ClanModel.
            // Promote and demote stay separate calls even when both target Elder.
            case (PopUpBtnType.PlayerPromoteToElder):
                Debug.LogWarning("PlayerPromoteToElder");
                this.GetRootModel().ClanModel.PromoteTo(id, PlayerContext.StatusInClan.Elder);
                break;

            case (PopUpBtnType.PlayerPromToLeader):
                Debug.LogWarning("PlayerPromToLeader");
                this.GetRootModel().ClanModel.PromoteTo(id, PlayerContext.StatusInClan.Leader);
                break;

            case (PopUpBtnType.PlayerDemToElder):
                Debug.LogWarning("PlayerDemToElder");
                this.GetRootModel().ClanModel.DemoteTo(id, PlayerContext.StatusInClan.Elder);
                break;

            case (PopUpBtnType.PlayerPromToColead):
                Debug.LogWarning("PlayerPromToColead");
                this.GetRootModel().ClanModel.PromoteTo(id, PlayerContext.StatusInClan.Co_Leader);
                break;

            case (PopUpBtnType.PlayerDemoteToMember):
                Debug.LogWarning("PlayerDemoteToMember");
                this.GetRootModel().ClanModel.DemoteTo(id, PlayerContext.StatusInClan.Member);
                break;

            case (PopUpBtnType.PlayerAtack):
                mmController.ChatSwitcher.Hide();
                mmController.BackToRoot();
                break;

            case (PopUpBtnType.ClanVisit):
                    // ClanVisit and ClanInvite read ClanId, so it must be set for these types; the
                    // invite also passes the player id.
                    this.GetRootModel().ClanModel.ViewOtherClan(ClanId);
                break;

            case (PopUpBtnType.ClanInvite):
                this.GetRootModel().ClanModel.InviteToClan(ClanId, id);
                break;
            case (PopUpBtnType.SendMail):
                // Replaces the root InputBox with a fresh one before making it visible; an empty
                // or null message is dropped without calling FriendsManager.
                this.GetRootContext().InputBox = new InputBoxContext()
                    {
                        Message = string.Empty,
                        Title = Localization.Localize("ClanMemberSendMsgButton"),
                        OnSend = msg =>
                        {
                            if (!string.IsNullOrEmpty(msg))
                            {
                                FriendsManager.SendMsg(id, msg);
                            }
                        },
                        UseMainMenuBack = false
                    };
                mmController.ChangeVisibleInputBox(true);
                break;
        }
    }
    
    public int ClanId;

    public PopUpBtnType Type;

    /// <summary>
    /// Optional action for OnClickCustom; when it is null, the click does nothing.
    /// </summary>
    public CustomAction customAction;

    public void OnClickCustom()
    {
        if (customAction != null)
        {
            customAction();
        }
    }
}
