/*
 * Runs the main game HUD as a stack of menu states. ChangeState turns the UI pieces for one
 * MainMenuState on or off, runs that window's Init when it is shown, and keeps the popup layer,
 * top-right block, chat and left menu in step, while Back and BackToRoot unwind the stack
 * inherited from BaseMenuController. At load, window and control GameObjects are handed in through
 * the Register methods, which fill the generatePages map and the button fields; many windows are
 * left active for two frame ends before being hidden, and ChangeState ignores every state except
 * DialogWindow until SetIsLoaded runs. Start injects dependencies before Init hooks the sector and
 * profile events and turns on the notification loaders. The dialog methods all configure one
 * shared RootContext.DialogWindow and then open the DialogWindow state, and ShowMessage stacks
 * short toast labels upward under MessageLabelPsition.
 */
using Assets.Common;
using Assets.Common.Extensions;
using IoC;
using Albevex.Common;
using ru.albevex.orbix.attack;
using ru.albevex.orbix.billing;
using ru.albevex.orbix.depend;
using ru.albevex.orbix.network;
using ru.albevex.orbix.network.Soket;
using ru.albevex.orbix.test;
using ru.albevex.orbix.tutorial;
using ru.albevex.orbix.unils.extensions;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.world.model.buildings;
using ru.albevex.orbix.world.model.sectors;
using src;
using src.Interfaces;
using src.PopupSrc;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Awake publishes this component through the static Instance property. The menu-state stack
/// (StackCall, CurrentState) and the base ChangeState and Back logic come from
/// BaseMenuController&lt;MainMenuState&gt;.
/// </summary>
public class MainMenuController : BaseMenuController<MainMenuState>, IInitialize
{
    /// <summary>
    /// Count of toast labels created since the last reset. ShowMessage sets it back to zero once
    /// the newest label (oldMsgGO) has been destroyed, and a zero count is what makes it switch
    /// MessagesCamera on again.
    /// </summary>
    [HideInInspector]
    public int CountMessage;
    /// <summary>
    /// Each [Inject] property is filled by the this.Inject() call in Start, so none of them can be
    /// relied on during Awake. Several have non-public getters and are only read from inside this
    /// class.
    /// </summary>
    [InjectAttribute]
    public ISectorUIManager SectorUIManager { get; set; }
    [InjectAttribute]
    public IAttackManager AttackManager { get; set; }
    [InjectAttribute]
    public IContainer Container { private get; set; }
    [InjectAttribute]
    public IUserProfileManager UserProfileManager { get; set; }
    [InjectAttribute]
    public IProfiles Profiles { get; set; }
    [InjectAttribute]
    public IGamePrefabManager GamePrefabManager { get; set; }
    [InjectAttribute]
    public IConnection MainConnection { get; set; }
    [InjectAttribute]
    public IClanConnection ClanConnection { get; set; }
    [InjectAttribute]
    public IGameDataManager GameDataManager { get; set; }
    [InjectAttribute]
    public IGameManager GameManager { get; set; }
    [InjectAttribute]
    public ISoundManager SoundManager { get; set; }
    [InjectAttribute]
    public IReplayManager ReplayManager { protected get; set; }
    [InjectAttribute]
    public BuildModeStateManager StateManager { private get; set; }
    [InjectAttribute]
    public IPlatformDependent PlatformDependent { protected get; set; }
    [InjectAttribute]
    public IPvpConnection PvpConnection { protected get; set; }
    [InjectAttribute]
    public IPvpConnectionController PvpConnectionController { protected get; set; }
    [InjectAttribute]
    public ITestLogger TestLogger { protected get; set; }
    [InjectAttribute]
    public ITutorialController TutorialController { protected get; set; }
    [InjectAttribute]
    public ITagManager TagManager { protected get; set; }

    /// <summary>
    /// Scene references to HUD pieces. RegisterStartMenuControls, RegisterControls and the other
    /// Register methods reassign many of these at load, so a value set in the Inspector can be
    /// replaced before ChangeState ever uses it.
    /// </summary>
    public GameObject AttackBtn;
    public GameObject BindPopUpInWindowPref;
    public GameObject BindPopUpSendTroopsPref;
    public ChatSwitcher ChatSwitcher;
    public GameObject ClansBtn;
    public GameObject DialogWindow;
    public GameObject DynamicContainer;
    public GameObject FriendsBtn;
    public GameObject RecBg;
    public GameObject PlayerNameBg;
    public GameObject GemsBtn;
    public GameObject GoPopUpInGalaxy;
    public GameObject GoPopUpInWindow;
    public GameObject GoPopUpSendTroops;
    public GameObject GoldBar;
    public GameObject EditModeShopBtn;
    public GameObject EditModeConsoleBtn;
    public GameObject EditModeUnitsBtn;
    public GameObject EditModeReplayBtn;
    public GameObject EditModeCardsBtn;
    public GameObject GuiBlocker;
    /// <summary>
    /// Id of the in-window popup that is open now, or null when none is. ShowPopUpInWindow compares
    /// the next id with this one to decide between opening a new popup and closing the current one.
    /// </summary>
    public object LastBindPopUpInWindowID;
    public GameObject AttackUI;
    public GameObject AttackUIPVP;
    public UILabel MessageLabelPrototype;
    public Transform MessageLabelPsition;
    public GameObject MessagesBtn;
    public GameObject MessagesCamera;
    public GameObject NewLevelBanner;
    public GameObject PeopleBtn;
    public GameObject PlanetBtn;
    public PopupManager popupManager;
    public ReconnectPrompt ReconnectPrompt;
    public GameObject ResourceBars;
    public GameObject ResourceBarsSecondRow;
    public GameObject SettingsBtn;
    public GameObject ShopBtn;
    public GameObject ShopGO;
    public GameObject EditModeShopGO;
    public GameObject StarsSlider;
    public GameObject VisitMenuControls;
    public GameObject WinsInfo;
    private GameObject _debugUI;
    private GameState _mode;
    private GameObject atmosphere;
    private GameObject core;
    private GameObject oldMsgGO;
    private GameObject planet;
    public UICamera uiCameraGUI;
    public UILabel cooldownAttackLbl;

    private GameObject DebugWindow;
    public GameObject LeftMenu;
    public GameObject LeftMenuChestShop;
    public GameObject LeftMenuCups;
    public GameObject LeftMenuAttack;
    public GameObject LeftMenuChat;
    public GameObject LeftMenuCards;
    public GameObject LeftMenuBuild;
    public GameObject LeftMenuPlanet;
    public GameObject GemsPlus;
    public GameObject TopRight;
    public GameObject ReloginBtn;
    public ComixInformer Comix;
    private GameObject MissionsMapGO;
    private GameObject ClanWarsMapGO;

    public GameObject PopUpInfo;
    /// <summary>
    /// Set at the end of Init. Until then LoadAttackNotification and LoadClanAwardNotification drop
    /// their requests instead of queuing them.
    /// </summary>
    private bool isInited;
    /// <summary>
    /// Controls that belong to the Start state, each mapped to whether Start may show it.
    /// ChackStartControl or SetDefaultMask creates the map on first use, and ChangeState reads it
    /// when entering Start and Attack.
    /// </summary>
    private Dictionary<GameObject,bool> startControlsMask;
    /// <summary>
    /// Set once by SetIsLoaded. While it is false, ChangeState drops every state except
    /// DialogWindow, so error and info dialogs can still appear during loading.
    /// </summary>
    private bool isLoaded;
    /// <summary>
    /// Windows registered through RegisterWindow, keyed by page id. Indexing an id that was never
    /// registered throws KeyNotFoundException, which is why the generic page toggle at the end of
    /// ChangeState sits inside a try.
    /// </summary>
    private readonly Dictionary<GenerateMenuPage, GameObject> generatePages = new Dictionary<GenerateMenuPage, GameObject>();
    /// <summary>
    /// Camera depths given to the shared dialog. Most dialogs use 7, and ShowError uses 100 so its
    /// camera renders after any camera of lower depth and the error sits on top.
    /// </summary>
    private const int WINDOW_CAMERA_NORMAL_DEPTH = 7;
    private const int WINDOW_CAMERA_INFO_DEPTH = 100;
    private static Action asx;

    /// <summary>
    /// Assigned in Awake. With more than one instance in the scene, the last one to wake is the one
    /// published here.
    /// </summary>
    public static MainMenuController Instance { get; private set; }
    public GameState GameState { get { return _mode; } }
    /// <summary>
    /// Fetched again through GetRootContext on every access rather than cached in a field.
    /// </summary>
    private RootContext rootContext
    {
        get { return this.GetRootContext(); }
    }

    /// <summary>
    /// Subscribes to sector and profile events and then marks the controller as initialized. Start
    /// calls it right after injection, so the managers are present here; calling it a second time
    /// would add each handler a second time.
    /// </summary>
    public void Init()
    {
        SectorUIManager.OnMakeResourceOffer += OnMakeResourceOffer;
        SectorUIManager.OnUnsufficientBuilder += OnUnsufficientBuilder;
        UserProfileManager.OnLevelVariation += ShowNewLevelBanner;
        isInited = true;
    }

    /// <summary>
    /// Editor-only debug hotkeys. In a player build the method returns at once.
    /// </summary>
    private void Update()
    {
        if (!Application.isEditor)
        {
            return;
        }

        if (Input.GetKeyDown(KeyCode.F12))
        {
            ReplayManager.SaveLastReplay();
            Debug.Log("SaveLastReplay");
        } 
        // This is a separate if from the F12 check, so pressing F12 and F11 in the same frame runs
        // both. F11 plays the last asset found under the Resources folder TestData by passing
        // Length - 1: three assets give index 2, and an empty folder gives -1.
        if (Input.GetKeyDown(KeyCode.F11))
        {
            UnityEngine.Object[] collectReplaysList = Resources.LoadAll("TestData");
            ReplayManager.PlayTest(collectReplaysList.Length - 1);
        }
        else if (Input.GetKeyDown(KeyCode.F9))
        {
            // F9 ends the current PVP battle through the root context.
            rootContext.AttackPVP.EndBattle();
        }
    }

    /// <summary>
    /// Writes out the test log when this controller is destroyed.
    /// </summary>
    private void OnDestroy()
    {
        TestLogger.Save();
    }

    private void Awake()
    {
        Instance = this;

    }

    /// <summary>
    /// Injection has to run before Init, because Init dereferences SectorUIManager and
    /// UserProfileManager.
    /// </summary>
    private void Start()
    {
        this.Inject();
        Init();

    }

    /// <summary>
    /// Hooks the billing verification events, so a wait dialog is shown while a purchase is being
    /// verified and the menus are unwound once verification ends.
    /// </summary>
    public void OnInject()
    {
        PlatformDependent.Billing.OnVerifyInappPurchaseStart += this.OnVerifyInappPurchaseStart;
        PlatformDependent.Billing.OnVerifyInappPurchaseEnd += this.OnVerifyInappPurchaseEnd;
    }

    /// <summary>
    /// Goes through ShowInfoDialog with HideButtons set, so the player gets a message without
    /// action buttons. If a dialog is already current, ShowInfoDialog returns at once and nothing
    /// new is shown.
    /// </summary>
    private void OnVerifyInappPurchaseStart()
    {
        ShowInfoDialog("Wait", "VerifyInappPurchaseMessage", false);
    }

    /// <summary>
    /// BackToRoot hides every stacked window, and that includes the wait dialog opened by the start
    /// handler.
    /// </summary>
    private void OnVerifyInappPurchaseEnd()
    {
        BackToRoot();
    }

    /// <summary>
    /// Places the info popup over a world point. The point is projected to the screen with
    /// Camera.main, then unprojected with the camera found among this object's parents, and z is
    /// forced to 0. The text goes into the first UILabel under PopUpInfo, inactive ones included,
    /// so the order of labels in that object matters.
    /// </summary>
    public void ShowPopUpInfo(Vector3 worldPos, string textKey)
    {
        Camera camera = GetComponentInParent<Camera>();
        Vector3 vector3 = Camera.main.WorldToScreenPoint(worldPos);
        Vector3 newPos = camera.ScreenToWorldPoint(vector3);
        newPos.z = 0;

        PopUpInfo.transform.GetComponentsInChildren<UILabel>(true)[0].text = Localization.Get(textKey);
        PopUpInfo.transform.position = newPos;
        PopUpInfo.SetActive(true);
    }

    public void HidePopUpInfo()
    {
        if (PopUpInfo != null)
        {
            PopUpInfo.SetActive(false);
        }
    }

    /// <summary>
    /// Opens the debug window on top of the stack, after removing the GUI blocker so the window can
    /// be used. Does nothing if the debug window is already current.
    /// </summary>
    public void ShowDebug()
    {
        if (CurrentState != MainMenuState.DebugWindow)
        {
            SetBlockGui(false);
            ChangeState(MainMenuState.DebugWindow, true, true);
        }
    }

    /// <summary>
    /// Records whether a Start control may be shown and applies that at once. Null objects are
    /// skipped and never recorded. Later, entering Start shows only the entries stored as true, and
    /// leaving Start hides every entry.
    /// </summary>
    public void ChackStartControl(GameObject go, bool isActive)
    {
        if (go == null) return;
        if (startControlsMask == null)
        {
            startControlsMask = new Dictionary<GameObject, bool>();
        }
        startControlsMask[go] = isActive;
        go.SetActive(isActive);
    }

    /// <summary>
    /// Sets every Start control to the same value, except PeopleBtn, which is always recorded as
    /// hidden. ChatSwitcher gets a null check, but Comix is dereferenced directly, so the Inspector
    /// or RegisterComix must have set it before this runs.
    /// </summary>
    public void ChackAllStartControls(bool isActive)
    {

        ChackStartControl(ClansBtn, isActive);
        ChackStartControl(MessagesBtn, isActive);
        ChackStartControl(SettingsBtn, isActive);
        ChackStartControl(ShopBtn, isActive);
        ChackStartControl(AttackBtn, isActive);
        ChackStartControl(LeftMenu, isActive);

        ChackStartControl(GemsPlus, isActive);

        ChackStartControl(StarsSlider, isActive);
        ChackStartControl(WinsInfo, isActive);
        ChackStartControl(GemsBtn, isActive);
        ChackStartControl(PeopleBtn, false);

        ChackStartControl(GoldBar, isActive);
        ChackStartControl(ResourceBars, isActive);
        if (ChatSwitcher != null)
        {
            ChackStartControl(ChatSwitcher.gameObject, isActive);    
        }
        
        ChackStartControl(Comix.gameObject, isActive);
    }

    /// <summary>
    /// The order matters: ChangeState's NameInputBox branch already calls Init(false), so the call
    /// after it overrides that with the caller's flag. If the menu is not loaded yet, ChangeState
    /// returns early but Init still runs.
    /// </summary>
    public void ShowNameInputBox(bool isFirstRename)
    {
        ChangeState(MainMenuState.NameInputBox, true, true);
        rootContext.NameInputBox.Init(isFirstRename);
    }

    /// <summary>
    /// Toggles a popup bound to a widget. A non-null id that differs from LastBindPopUpInWindowID
    /// closes any open popup and opens a new one; the same id, or a null id, closes the popup and
    /// clears the stored id. Example: id A opens, A again closes, and A a third time opens again; A
    /// followed by B replaces A's popup with B's.
    /// </summary>
    public void ShowPopUpInWindow(PopUpContext context, UIWidget parent, object id = null)
    {
        if (id != null && !id.Equals(LastBindPopUpInWindowID))
        {
            HidePopUpInWindow();
            // The popup is created under the widget and bound there, then moved. The last parent
            // assignment is the one that stands, so the popup ends up under this controller's
            // parent.
            GoPopUpInWindow = NGUITools.AddChild(parent.gameObject, BindPopUpInWindowPref);

            BindPopUpInWindow bindPopUpInWindow = GoPopUpInWindow.GetComponent<BindPopUpInWindow>();
            bindPopUpInWindow.Bind(context, parent);         

            GoPopUpInWindow.transform.parent = GoPopUpInWindow.transform.parent.parent.parent;
            GoPopUpInWindow.transform.parent = base.transform.parent;

            LastBindPopUpInWindowID = id;
        }
        else
        {
            HidePopUpInWindow();
            LastBindPopUpInWindowID = null;
        }
    }

    /// <summary>
    /// Same flow as ShowPopUpInWindow but without the id toggle, so each call builds a fresh
    /// send-troops popup. The component is injected through Container before BindUnits runs, so its
    /// own dependencies are set by the time it binds.
    /// </summary>
    public void ShowPopUpSendTroops(UIWidget parent)
    {
        HidePopUpInWindow();
        GoPopUpSendTroops = NGUITools.AddChild(parent.gameObject, BindPopUpSendTroopsPref);

        BindPopUpInWindow bindPopUpInWindow = GoPopUpSendTroops.GetComponent<BindPopUpInWindow>();
        Container.Inject<BindPopUpInWindow>(bindPopUpInWindow);
        bindPopUpInWindow.BindUnits(parent);

        GoPopUpSendTroops.transform.parent = GoPopUpSendTroops.transform.parent.parent.parent;
        GoPopUpSendTroops.transform.parent = base.transform.parent;
    }

    public void HidePopUpSendTroops()
    {
        // Destroy takes effect at the end of the frame. After that, the field compares equal to
        // null under Unity's object equality, so later calls skip it.
        if (this.GoPopUpSendTroops != null)
        {
            Destroy(this.GoPopUpSendTroops);
        }
    }

    public void HidePopUpInWindow()
    {
        if (this.GoPopUpInWindow != null)
        {
            Destroy(this.GoPopUpInWindow);
        }
    }

    public void HidePopUpInGalaxy()
    {
        if (GoPopUpInGalaxy != null)
        {
            Destroy(GoPopUpInGalaxy);
        }
    }

    /// <summary>
    /// The attack notification opens one second later through loadNotifications. Before Init has
    /// run, the request is dropped.
    /// </summary>
    public void LoadAttackNotification()
    {
        if (isInited)
        {
            StartCoroutine(loadNotifications());
        }

    }

    /// <summary>
    /// The clan award window is filled at once but only switched to one second later. Like the
    /// attack notification, this is ignored before Init.
    /// </summary>
    public void LoadClanAwardNotification(int gemCount, int clanPos)
    {
        if (isInited)
        {
            rootContext.ClanAwardNotificationWindow.Init(gemCount, clanPos);
            StartCoroutine(LoadClanAwardNotidicationCoroutine());
        }
        
    }

    /// <summary>
    /// Lets other code start a coroutine hosted by this component. The coroutine stops if this
    /// GameObject is deactivated or destroyed.
    /// </summary>
    public void PublicStartCoratine(IEnumerator test)
    {
        StartCoroutine(test);
    }

    private IEnumerator loadNotifications()
    {
        yield return new WaitForSeconds(1f);
        ChangeState(MainMenuState.AttackNotification, true, true);
    }

    IEnumerator LoadClanAwardNotidicationCoroutine()
    {
        yield return new WaitForSeconds(1f);
        ChangeState(MainMenuState.ClanAwardNotificationWindow, true, true);
    }

    /// <summary>
    /// Raised by SectorUIManager when no builder is free. All windows are closed first so the
    /// free-builder dialog opens over the root state.
    /// </summary>
    private void OnUnsufficientBuilder(int price)
    {
        BackToRoot();
        ShowDialogReleaseBuilder(price);
    }

    /// <summary>
    /// Fills the buy-resource window on every offer, but pushes the state only when it is not
    /// already current, so repeated offers refresh the open window instead of stacking it twice.
    /// isHideOld is false here. The local rootContext shadows the property of the same name and is
    /// fetched from RootModel.instance.
    /// </summary>
    private void OnMakeResourceOffer(ResourceMap missingRes, int gemPrice, Action<ResourceMap> positiveCallback)
    {
        RootContext rootContext = RootModel.instance.GetRootContext();
        rootContext.BuyResourceWindow.Init(missingRes, gemPrice, positiveCallback);

        if (CurrentState != MainMenuState.BuyResourceWindow)
        {
            ChangeState(MainMenuState.BuyResourceWindow, true, false);
        }
    }

    /// <summary>
    /// Shows a toast cloned from messageLabelPrototype. CancelInvoke stops every pending Invoke on
    /// this component, not only those tied to messages.
    /// </summary>
    public void ShowMessage(string msg, GameObject messageLabelPrototype)
    {
        HidePopUpInfo();
        CancelInvoke();
        // A destroyed newest label means the previous stack is gone, so counting starts again.
        if (oldMsgGO == null)
        {
            CountMessage = 0;
        }

        // The message camera is switched on only for the first label of a fresh stack.
        if (CountMessage == 0)
        {
            MessagesCamera.SetActive(true);
        }

        // Repeating the newest text restarts its scale and alpha tweens and its kill timer instead
        // of adding a duplicate label. This happens only when that label has a TweenScale; without
        // one, the repeat does nothing.
        if (oldMsgGO != null && CountMessage > 0 && oldMsgGO.GetComponent<UILabel>().text == msg)
        {
            if (oldMsgGO.GetComponent<TweenScale>() != null)
            {
                oldMsgGO.GetComponent<TweenScale>().ResetToBeginning();
                oldMsgGO.GetComponent<TweenScale>().enabled = true;
                oldMsgGO.GetComponent<KillGameObject>().RestartTimer();
                oldMsgGO.GetComponent<TweenAlpha>().ResetToBeginning();
            }
        }
        else
        {
            GameObject parent = this.MessageLabelPsition.gameObject;
            GameObject child = NGUITools.AddChild(parent, messageLabelPrototype);

            // The clone is named after its parent's child count taken after it was added, so with
            // two labels already present the new one is named 3.
            child.name = parent.transform.childCount.ToString(CultureInfo.InvariantCulture);
            child.GetComponent<UILabel>().text = msg;

            // The previous label is anchored to the top of the new one with a 20-pixel offset, and
            // runOnlyOnce is false so it keeps following. Older labels already follow their own
            // successors, so the column grows upward. Example: after A then B, A sits 20 px above
            // B; after C, B sits above C and A stays above B.
            if (oldMsgGO != null)
            {
                UIAnchor anchor =  oldMsgGO.gameObject.AddComponent<UIAnchor>();
                anchor.runOnlyOnce = false;
                anchor.container = child;
                anchor.side = UIAnchor.Side.Top;
                anchor.pixelOffset = new Vector2(0, 20);
            }
            oldMsgGO = child;
            CountMessage++;
        }
    }

    /// <summary>
    /// The one-argument overload always uses the red variant, including its denial sound.
    /// </summary>
    public void ShowMessage(string msg)
    {
        ShowMessageRed(msg);
    }

    /// <summary>
    /// The color is set on the shared prototype before cloning, so the new label inherits it, and
    /// the prototype keeps that color until another call changes it. Also logs the text and plays
    /// the denial sound.
    /// </summary>
    public void ShowMessageRed(string msg)
    {
        Debug.Log(msg);
        MessageLabelPrototype.color = GUIConfig.RED;
        this.ShowMessage(msg, MessageLabelPrototype.gameObject);

        SoundManager.PlayOnce(SoundTrigger.Denial);
    }

    /// <summary>
    /// Kills only the newest label, through its KillGameObject component.
    /// </summary>
    public void CleareMessages()
    {
        if (oldMsgGO != null)
        {
            oldMsgGO.GetComponent<KillGameObject>().Kill();
        }
    }

    /// <summary>
    /// White variant. It takes the same prototype path as the red one but writes no log line and
    /// plays no sound.
    /// </summary>
    public void ShowMessageWhite(string msg)
    {
        MessageLabelPrototype.color = Color.white;
        this.ShowMessage(msg, MessageLabelPrototype.gameObject);
    }

    /// <summary>
    /// Enables every UIStretch and UIAnchor under the transform, inactive ones included, and calls
    /// their Update directly, so the layout is computed during this call instead of on a later
    /// frame. Stretches run before anchors.
    /// </summary>
    void UpgateAnchors(Transform tr)
    {
        UIStretch[] stretchList = tr.GetComponentsInChildren<UIStretch>(true);

        foreach (UIStretch obj in stretchList)
        {
            obj.enabled = true;
            obj.Update();
        }

        UIAnchor[] anchorList = tr.GetComponentsInChildren<UIAnchor>(true);
        foreach (UIAnchor obj in anchorList)
        {
            obj.enabled = true;
            obj.Update();
        }
    }

    /// <summary>
    /// Central state switch. After the loaded check, both popups are closed and base.ChangeState
    /// runs. Then the shared HUD parts are synced and the switch toggles the pieces that belong to
    /// the given state: a visible call shows and usually initializes them, and a hidden call hides
    /// them.
    /// </summary>
    public override void ChangeState(MainMenuState state, bool visible, bool isHideOld)
    {

        if (!isLoaded && state != MainMenuState.DialogWindow)
        {
            return;
        }

        if (visible)
        {
            // Every shown state is reported as a tag such as ChangeMenu=Shop.
            this.TagManager.SendTag("ChangeMenu=" + state);
        }

        HidePopUpInfo();
        HidePopUpInWindow();
        base.ChangeState(state, visible, isHideOld);

        // The popup layer is shown only when the current state is Start or Visit and this call
        // shows something. Any other state, or any hide call, hides it.
        bool b = (CurrentState == MainMenuState.Start || CurrentState == MainMenuState.Visit) && visible;

        if (!b)
        {
            popupManager.Hide();
        } else
        {
            popupManager.Show();
        }

        // The top-right block is hidden while Visit is anywhere in the stack, or when Attack is
        // the target state, whether Attack is being shown or hidden.
        this.SetVisibleTopRight(!(this.IsStateInStackCall(MainMenuState.Visit) || state == MainMenuState.Attack));

        if (visible && ChatSwitcher != null)
        {
            ChatSwitcher.Hide();
        }

        // When a tutorial is active and has a current step, that step receives each shown state
        // through ChangeMenuTo.
        if (visible && TutorialController != null && TutorialController.IsActive && TutorialController.GetCurrentState() != null)
        {
            TutorialController.GetCurrentState().ChangeMenuTo(state);
        }

        if (visible)
        {
            // Opening any of these four full windows first cancels a pending build or building
            // move.
            if (state == MainMenuState.Shop || state == MainMenuState.AttackMenu || state == MainMenuState.WindowBattleCards || state == MainMenuState.WindowChestShop)
            {
                this.SectorUIManager.TryCancelBuildOrMoveBuilding();
            }
        }

        if (visible && state == MainMenuState.WindowBattleCards)
        {
            // This deactivates the chat object itself instead of only calling Hide. The
            // WindowBattleCards branch further down also calls Hide.
            ChatSwitcher.gameObject.SetActive(false);
        }

        switch (state)
        {
            case MainMenuState.MissionsWin:
            {
                // The map's stretches and anchors are refreshed while the map is still inactive,
                // and only then is it activated.
                if (visible)
                {
                    this.GetRootContext().MissionWin.Init();
                    UpgateAnchors(MissionsMapGO.transform);
                }

                MissionsMapGO.SetActive(visible);

                break;
            }

            case MainMenuState.Shop:
            {
                // Showing the shop hides the main buttons and the comic informer. Hiding the shop
                // hides only ShopGO; the buttons come back only through a later Start show, which
                // reapplies startControlsMask.
                if (visible)
                {
                    rootContext.Shop.Init();
                    SetVisibleSubMenu(false, ShopBtn);
                    SetVisibleSubMenu(false, AttackBtn);
                    SetVisibleSubMenu(false, SettingsBtn);
                    SetVisibleSubMenu(false, ClansBtn);
                    SetVisibleSubMenu(false, MessagesBtn);
                    SetVisibleSubMenu(false, Comix.gameObject);
                    SoundManager.PlayOnce(SoundTrigger.Shop_Open);
                }

                SetVisibleSubMenu(visible, ShopGO);
                break;
            }

            case MainMenuState.EditModeShop:
            {
                if (visible)
                {
                    rootContext.EditModeShop.Init();
                }

                SetVisibleSubMenu(visible, EditModeShopGO);
                break;
            }

            case MainMenuState.TreasuresFromRoot:
                {
                    // Opens the shop on page 3 with the resource bars, gold bar and gems button
                    // forced on. ShowDialogUnsufficientGems and the free-builder dialog send the
                    // player here.
                    if (visible)
                    {
                        SetVisibleSubMenu(true, ResourceBars);
                        SetVisibleSubMenu(true, GoldBar);
                        SetVisibleSubMenu(true, GemsBtn);

                        SetVisibleSubMenu(false, ShopBtn);
                        SetVisibleSubMenu(false, AttackBtn);
                        SetVisibleSubMenu(false, SettingsBtn);
                        SetVisibleSubMenu(false, ClansBtn);
                        SetVisibleSubMenu(false, MessagesBtn);

                        rootContext.Shop.Init();
                        rootContext.Shop.SelectPageId(3);
                        SoundManager.PlayOnce(SoundTrigger.Shop_Open);
                    }

                    SetVisibleSubMenu(visible, ShopGO);
                    break;
                }
            case MainMenuState.Start:
                {
                    // Each edit-mode button that is assigned follows visible. After that, mask
                    // entries marked true follow visible, every entry is hidden on a hide call
                    // (even those marked false), and PeopleBtn is forced off either way.
                    if (EditModeShopBtn != null)
                    {
                        SetVisibleSubMenu(visible, EditModeShopBtn);
                    }
                    if (EditModeConsoleBtn != null)
                    {
                        SetVisibleSubMenu(visible, EditModeConsoleBtn);
                    }

                    if (EditModeUnitsBtn != null)
                    {
                        SetVisibleSubMenu(visible, EditModeUnitsBtn);
                    }

                    if (EditModeReplayBtn != null)
                    {
                        SetVisibleSubMenu(visible, EditModeReplayBtn);
                    }

                    if (EditModeCardsBtn != null)
                    {
                        SetVisibleSubMenu(visible, EditModeCardsBtn);
                    }

                    ActivateLeftMenuItem(MainMenuState.Start);
                    SetVisibleSubMenu(false, PeopleBtn);

                    if (startControlsMask != null)
                    {
                        foreach (KeyValuePair<GameObject, bool> obj in startControlsMask)
                        {
                            if (obj.Value)
                            {
                                SetVisibleSubMenu(visible, obj.Key);
                            }

                            if (!visible)
                            {
                                SetVisibleSubMenu(false, obj.Key);
                            }
                        }
                    }

                    break;
                }

            // WindowInfoBuilding, WindowInfoCore and WindowUpgradeBuilding all toggle the same
            // WindowInfoBuilding page. They differ only in the Init call: Init(false), InitCore or
            // Init(true).
            case MainMenuState.WindowInfoBuilding:
                {
                    if (visible)
                    {
                        SetVisibleSubMenu(false, Comix.gameObject);
                        rootContext.BuildingInfoWindow.Init(false);
                    }

                    this.SetVisibleSubMenu(visible, generatePages[GenerateMenuPage.WindowInfoBuilding]);
                    break;
                }
            case MainMenuState.WindowInfoCore:
                {
                    if (visible)
                    {
                        rootContext.BuildingInfoWindow.InitCore();
                    }

                    this.SetVisibleSubMenu(visible, generatePages[GenerateMenuPage.WindowInfoBuilding]);
                    break;
                }

            case MainMenuState.AttackNotification:
                {
                    this.SetVisibleSubMenu(visible, generatePages[GenerateMenuPage.AttackNotification]);
                    break;
                }

            case MainMenuState.ClanAwardNotificationWindow:
                {
                    this.SetVisibleSubMenu(visible, generatePages[GenerateMenuPage.ClanAwardNotificationWindow]);
                    break;
                }

            case MainMenuState.WindowUpgradeBuilding:
                {
                    if (visible)
                    {
                        SetVisibleSubMenu(false, Comix.gameObject);
                        rootContext.BuildingInfoWindow.Init(true);
                    }

                    this.SetVisibleSubMenu(visible, generatePages[GenerateMenuPage.WindowInfoBuilding]);
                    break;
                }

            case MainMenuState.DialogWindow:
                {
                    this.SetVisibleSubMenu(visible, this.DialogWindow);
                    break;
                }

            case MainMenuState.DebugWindow:
                {
                    this.SetVisibleSubMenu(visible, this.DebugWindow);
                    break;
                }

            // Entering or leaving the clan wars map is forwarded to GameManager before the map
            // object is toggled.
            case MainMenuState.ClanWarsMap:
                {
                    if (visible)
                    {
                        GameManager.EnterClanWarsMap();
                    }
                    else
                    {
                        GameManager.ExitClanWarsMap();
                    }
                    ClanWarsMapGO.SetActive(visible);
                    break;
                }
            case MainMenuState.Attack:
                {
                    SetVisibleSubMenu(visible, (AttackManager.IsPVP ? AttackUIPVP : AttackUIPVP));

                    // On show, every control in the mask is hidden whatever its stored value, and
                    // the player-name background sprite is enabled. startControlsMask is read
                    // without a null check here, so SetDefaultMask or ChackStartControl must have
                    // created it before Attack is shown.
                    if (visible)
                    {
                        foreach (KeyValuePair<GameObject, bool> obj in startControlsMask)
                        {
                            SetVisibleSubMenu(false, obj.Key);
                        }

                        SetVisibleSubMenu(false, RecBg);
                        SetActivePlayerNameBg(true);

                        if (ChatSwitcher != null)
                        {
                            SetVisibleSubMenu(false, ChatSwitcher.gameObject);
                        }
                        break;
                    }

                    break;
                }

            case MainMenuState.Visit:
            {
                // Visit hides the left menu and toggles the visit controls on both show and hide.
                // ChatSwitcher.Hide runs in both cases, without a null check.
                SetLftMenuVisible(false);
                SetVisibleSubMenu(visible, VisitMenuControls);

                if (visible)
                {
                    SetVisibleSubMenu(false, ResourceBars);
                    SetVisibleSubMenu(false, RecBg);
                    SetActivePlayerNameBg(true);

                    SetVisibleSubMenu(false, GoldBar);
                    SetVisibleSubMenu(false, GemsBtn);
                    SetVisibleSubMenu(false, PeopleBtn);

                    SetVisibleSubMenu(false, StarsSlider);
                    SetVisibleSubMenu(false, WinsInfo);

                    SetVisibleSubMenu(false, ShopBtn);
                    SetVisibleSubMenu(false, AttackBtn);
                    SetVisibleSubMenu(false, SettingsBtn);
                    SetVisibleSubMenu(false, ClansBtn);
                    SetVisibleSubMenu(false, MessagesBtn);
                }
                ChatSwitcher.Hide();

                break;
            }

            case MainMenuState.Friends:
            {
                // Friends reuses the shop object with the resource and gold bars switched on.
                if (visible)
                {
                    SetVisibleSubMenu(visible, ResourceBars);
                    SetVisibleSubMenu(visible, GoldBar);
                    rootContext.Shop.Init();
                }
                SetVisibleSubMenu(visible, ShopGO);
                break;
            }

            // States without their own case land here. Those checked below get their window
            // initialized, and at the end any state whose name also exists in GenerateMenuPage
            // toggles the registered page with that name.
            default:
            {

                // The page is looked up by the state's name, so MainMenuState.ChangeWeapon maps to
                // GenerateMenuPage.ChangeWeapon. Init runs only while the page is not active in
                // the hierarchy, so showing an already open window again keeps its current
                // content.
                if (visible && state == MainMenuState.ChangeWeapon && !generatePages[ ((GenerateMenuPage)Enum.Parse(typeof(GenerateMenuPage), state.ToString()))].activeInHierarchy)
                {
                    rootContext.ChangeWeapon.Init(true);
                }

                if (visible && state == MainMenuState.ArmoryWindow && !generatePages[((GenerateMenuPage)Enum.Parse(typeof(GenerateMenuPage), state.ToString()))].activeInHierarchy)
                {
                    rootContext.ArmoryWindow.Init(true);
                }


                if (visible && state == MainMenuState.AlchemistWindow && !generatePages[((GenerateMenuPage)Enum.Parse(typeof(GenerateMenuPage), state.ToString()))].activeInHierarchy)
                {
                    SetVisibleSubMenu(false, Comix.gameObject);
                    rootContext.AlchemistWindow.Init(true);
                }

                if (visible && state == MainMenuState.WindowBattleDeck && !generatePages[((GenerateMenuPage)Enum.Parse(typeof(GenerateMenuPage), state.ToString()))].activeInHierarchy)
                {
                    SetVisibleSubMenu(false, Comix.gameObject);
                    rootContext.BattleDeckSetting.Init(true);
                }

                if (visible && state == MainMenuState.WindowBattleCards)
                {
                    if (!generatePages[((GenerateMenuPage)Enum.Parse(typeof(GenerateMenuPage), state.ToString()))].activeInHierarchy)
                    {
                        ChatSwitcher.Hide();
                        this.GetRootContext().WindowBattleCards.Init(true);
                    }
                    SetLftMenuVisible(visible);
                    ActivateLeftMenuItem(MainMenuState.WindowBattleCards);
                }

                if (visible && state == MainMenuState.AttackMenu)
                {
                    ChatSwitcher.Hide();
                    RootModel.instance.GetRootContext().WindowSpaceships.Init();
                    SetLftMenuVisible(visible);
                    ActivateLeftMenuItem(MainMenuState.AttackMenu);
                }

                if (visible && state == MainMenuState.WindowChestShop)
                {
                    SoundManager.PlayOnce(SoundTrigger.open_chest_window);
                    ChatSwitcher.Hide();
                    RootModel.instance.GetRootContext().WindowChestShop.Init();
                    SetLftMenuVisible(visible);
                    ActivateLeftMenuItem(state);
                }

                if (visible && state == MainMenuState.SettingsWindow)
                {
                    rootContext.SettingsWindow.InitConectedState();
                }

                // These three states initialize on hide as well as on show, because their checks
                // do not test visible.
                if (state == MainMenuState.EditModeConsole)
                {
                    rootContext.EditModeInfoWindow.InitWindowConsole();
                }

                if (state == MainMenuState.NameInputBox)
                {
                    rootContext.NameInputBox.Init(false);
                }

                if (state == MainMenuState.ReloginWindow)
                {
                    rootContext.ReloginWindow.Init();
                }

                if (state == MainMenuState.Clan && visible)
                {
                    rootContext.ClanWindow.InitClan();
                }
                if (state == MainMenuState.LogAndInbox && visible)
                {
                    rootContext.DefLogWindow.Init();
                }

                // TopsWindow has no page of its own. It reuses the Clan page, loading tops on show
                // and clearing them on hide.
                if (state == MainMenuState.TopsWindow)
                {
                    ChatSwitcher.Hide();
                    ActivateLeftMenuItem(state);
                    if (visible)
                    {
                        rootContext.ClanWindow.InitTops();
                    }
                    else
                    {
                        rootContext.ClanWindow.ClearTops();
                    }
                    SetVisibleSubMenu(visible, generatePages[(GenerateMenuPage) Enum.Parse(typeof (GenerateMenuPage), "Clan")]);
                }

                // Renaming state to Clan makes the final toggle below act on the Clan page, after
                // the other clan's data has been loaded.
                if (state == MainMenuState.ViewOtherClan)
                {
                    if (visible)
                    {
                        rootContext.ClanWindow.InitViewClan();
                    }
                    state = MainMenuState.Clan;
                }

                // Only names found in both enums reach the lookup. A page that was never
                // registered throws inside the try and is logged with its state name, and the
                // switch carries on.
                if (Enum.IsDefined(typeof(GenerateMenuPage), state.ToString()))
                {
                    try
                    {
                        this.SetVisibleSubMenu(visible, generatePages[(GenerateMenuPage)Enum.Parse(typeof(GenerateMenuPage), state.ToString())]);
                    }
                    catch (Exception ex)
                    {
                        Debug.LogError(state + " " + ex.StackTrace);
                    }
                }
                break;
            }
        }
    }

    /// <summary>
    /// Throws KeyNotFoundException if the page was never registered.
    /// </summary>
    public GameObject GetGeneratePages(GenerateMenuPage state)
    {
        return generatePages[state];
    }

    /// <summary>
    /// Toggles the InputBox page directly, without going through the state stack.
    /// </summary>
    public void ChangeVisibleInputBox(bool isVisible)
    {
        this.SetVisibleSubMenu(isVisible, this.generatePages[(GenerateMenuPage)Enum.Parse(typeof(GenerateMenuPage), GenerateMenuPage.InputBox.ToString())]);

    }

    /// <summary>
    /// Does nothing when the tutorial forbids leaving the current menu, when only one state is
    /// stacked, or when the current state is the root of the current game mode: Start always, Visit
    /// while visiting, Attack while attacking. Otherwise toast messages are cleared and base.Back
    /// runs.
    /// </summary>
    public override void Back()
    {
        if (TutorialController != null && TutorialController.IsActive && TutorialController.GetCurrentState() != null && !TutorialController.GetCurrentState().IsAvailableMenuBack(CurrentState))
        {
            return;
        }

        if (StackCall.Count > 1)
        {
            HidePopUpInWindow();
            
            if (CurrentState == MainMenuState.Start)
            {
                return;
            }

            if (CurrentState == MainMenuState.Visit && GameManager.GetCurrentState() == GameState.Visit)
            {
                return;
            }

            if (CurrentState == MainMenuState.Attack && GameManager.GetCurrentState() == GameState.Attack)
            {
                return;
            }
            
            CleareMessages();
            base.Back();
        }
    }
    
    public bool IsStateInStackCall(MainMenuState state)
    {
        return StackCall.Contains(state);
    }

    /// <summary>
    /// Unwinds to the root of the current game mode. Every stacked state except that mode's roots
    /// is hidden, the stack is rebuilt as Start plus Attack, Start plus Visit, or Start alone, and
    /// the current state is shown again with isHideOld false. Example: in building mode with Start,
    /// Shop and DialogWindow stacked, Shop and DialogWindow are hidden and the stack becomes just
    /// Start. If the current state already is the root, nothing happens.
    /// </summary>
    public void BackToRoot()
    {
        HidePopUpInWindow();
        if (GameManager.GetCurrentState() == GameState.Attack)
        {            
            if (CurrentState != MainMenuState.Attack)
            {
                foreach (MainMenuState obj in StackCall)
                {
                    if (obj != MainMenuState.Start && obj != MainMenuState.Attack)
                    {
                        ChangeState(obj, false, true);
                    }

                }
                StackCall.Clear();
                StackCall.Add(MainMenuState.Start);
                StackCall.Add(MainMenuState.Attack);
                // Only the attack branch clears toast messages.
                CleareMessages();
                ChangeState(CurrentState, true, false);
            }
        }
        else if (GameManager.GetCurrentState() == GameState.Visit)
        {
            if (CurrentState != MainMenuState.Visit)
            {
                foreach (MainMenuState obj in StackCall)
                {
                    if (obj != MainMenuState.Start && obj != MainMenuState.Visit)
                    {
                        ChangeState(obj, false, true);
                    }

                }
                StackCall.Clear();
                StackCall.Add(MainMenuState.Start);
                StackCall.Add(MainMenuState.Visit);
                ChangeState(CurrentState, true, false);
            }
        }
        else
        {
            if (CurrentState != MainMenuState.Start)
            {
                foreach (MainMenuState state in StackCall)
                {
                    if (state != MainMenuState.Start)
                    {
                        ChangeState(state, false, true);
                    }
                }

                StackCall.Clear();
                StackCall.Add(MainMenuState.Start);
                ChangeState(CurrentState, true, false);
            }
        }
    }

    /// <summary>
    /// Registers a generated window. Adding the same id a second time makes Dictionary.Add throw
    /// ArgumentException.
    /// </summary>
    public void RegisterWindow(GenerateMenuPage id, GameObject go)
    {
        this.generatePages.Add(id, go);
        // These five pages are switched on at registration, so their components go through Unity's
        // activation callbacks before the coroutine below hides them. Other pages keep whatever
        // active state they arrived with until then.
        if (id == GenerateMenuPage.WindowBattleCards
            || id == GenerateMenuPage.ArmoryWindow
            || id == GenerateMenuPage.ChangeWeapon
            || id == GenerateMenuPage.AttackMenu
            || id == GenerateMenuPage.Clan)
        {
            go.SetActive(true);
        }

        // Every page except ClanAwardNotificationWindow is hidden after two end-of-frame waits.
        // That one is hidden at once.
        if (id != GenerateMenuPage.ClanAwardNotificationWindow)
        {
            StartCoroutine(InactiveGOByFrame(generatePages[id]));
        }
        else
        {
            go.SetActive(false);
        }

    }

    public void RegisterChat(GameObject go)
    {
        this.ChatSwitcher = go.GetComponentInChildren<ChatSwitcher>();
    }

    public void RegisterDialogWindow(GameObject go)
    {
        this.DialogWindow = go;
    }
    
    public void RegisterMissionMap(GameObject go)
    {
        // The mission map stays active while InitMissons runs and through two frame ends
        // afterwards, and then it is hidden.
        MissionsMapGO = go;
        go.SetActive(true);
        rootContext.MissionWin.InitMissons();
        StartCoroutine(InactiveGOByFrame(go));
    }

    public void RegisterClanWarsMap(GameObject go)
    {
        // Same pattern without an Init call: the clan wars map stays active for two frame ends,
        // then is hidden.
        ClanWarsMapGO = go;
        go.SetActive(true);
        StartCoroutine(InactiveGOByFrame(go));
    }

    public void RegisterDebug(GameObject go)
    {
        DebugWindow = go;
    }
    
    public void RegisterReconnectPrompt(GameObject go)
    {
        this.ReconnectPrompt = go.GetComponent<ReconnectPrompt>();
    }
    
    public void RegisterComix(GameObject go)
    {
        Comix = go.GetComponent<ComixInformer>();
    }

    public void RegisterShop(GameObject go)
    {
        // Same pattern for the shop: it is filled and activated, then hidden two frame ends later.
        ShopGO = go;
        rootContext.Shop.Init();
        ShopGO.SetActive(true);
        StartCoroutine(InactiveGOByFrame(ShopGO));
    }

    public void SetIsLoaded()
    {
        // Called once loading is done. From then on ChangeState accepts every state.
        isLoaded = true;
    }

    /// <summary>
    /// The first wait ends the current frame and the second ends the following one, so the object
    /// stays active through one full extra frame before it is switched off.
    /// </summary>
    private IEnumerator InactiveGOByFrame(GameObject go)
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        go.SetActive(false);
    }

    public void RegisterEditModeShop(GameObject go)
    {
        EditModeShopGO = go;
    }

    public void RegisterPopUpInfo(GameObject control)
    {
        PopUpInfo = control;
    }

    public void RegisterControls(GameObject controlsStart, GameObject controlsVisit, GameObject controlsAttack, GameObject controlsAttackPVP)
    {
        // The Start controls are registered as active. The visit and attack control roots are only
        // stored here; ChangeState shows and hides them later.
        RegisterStartMenuControls(controlsStart, true);
        VisitMenuControls = controlsVisit;
        AttackUI = controlsAttack;
        AttackUIPVP = controlsAttackPVP;
    }

    public void RegisterStartMenuControls(GameObject controls, bool isActive)
    {
        // Copies the HUD references from the StartMenuController on the given object into this
        // controller, then sets that object's active state to isActive.
        StartMenuController startMenuController = controls.GetComponent<StartMenuController>();
        ShopBtn = startMenuController.ShopBtn;
        EditModeShopBtn = startMenuController.EditModeShopBtn;
        EditModeConsoleBtn = startMenuController.EditModeConsoleBtn;
        EditModeUnitsBtn = startMenuController.EditModeUnitsBtn;
        EditModeReplayBtn = startMenuController.EditModeReplayBtn;
        EditModeCardsBtn = startMenuController.EditModeCardsBtns;

        AttackBtn = startMenuController.AttackBtn;
        LeftMenuAttack = startMenuController.LeftMenuAttack;
        SettingsBtn = startMenuController.SettingsBtn;
        ClansBtn = startMenuController.ClansBtn;
        MessagesBtn = startMenuController.MessagesBtn;
        GemsBtn = startMenuController.GemsBtn;
        PeopleBtn = startMenuController.PeopleBtn;
        StarsSlider = startMenuController.StarsSlider;
        WinsInfo = startMenuController.WinsInfo;
        RecBg = startMenuController.RecBg;
        PlayerNameBg = startMenuController.PlayerNameBg;
        ResourceBars = startMenuController.ResourceBars;
        ResourceBarsSecondRow = startMenuController.ResourceBarsSecondRow;
        PlanetBtn = startMenuController.PlanetBtn;
        GoldBar = startMenuController.GoldBar;
        LeftMenu = startMenuController.LeftMenu;
        GemsPlus = startMenuController.GemsPlus;
        TopRight = startMenuController.TopRight;
        LeftMenuChestShop = startMenuController.LeftMenuShips;
        LeftMenuCups = startMenuController.LeftMenuCups;
        LeftMenuAttack = startMenuController.LeftMenuAttack;
        LeftMenuChat = startMenuController.LeftMenuChat;
        LeftMenuCards = startMenuController.LeftMenuCards;
        LeftMenuBuild = startMenuController.LeftMenuBuild;
        LeftMenuPlanet = startMenuController.LeftMenuPlanet;

        controls.SetActive(isActive);
    }

    public void SetVisibleTopRight(bool isVisible)
    {
        SetVisibleSubMenu(isVisible, TopRight);
    }

    public void SetLftMenuVisible(bool isVisible)
    {
        // Toggles the left menu together with the resource, gold and gems bars.
        SetVisibleSubMenu(isVisible,LeftMenu);

        SetVisibleSubMenu(isVisible, ResourceBars);
        SetVisibleSubMenu(isVisible, GoldBar);
        SetVisibleSubMenu(isVisible, GemsBtn);
    }

    public void ActivateLeftMenuItem(MainMenuState state)
    {
        // Resets every left-menu sprite, then marks the entry for state. Start hides the planet
        // entry and shows the build entry and the name background. TopsWindow only changes the
        // cups sprite. AttackMenu, WindowBattleCards and WindowChestShop go through
        // AvtivateLeftMenuObj. Any other state leaves everything reset.
        DeAvtivateAllLeftMenuItem();
        switch (state)
        {
            case MainMenuState.Start:
                LeftMenuPlanet.SetActive(false);
                LeftMenuBuild.SetActive(true);

                RecBg.SetActive(false);
                SetActivePlayerNameBg(true);
                break;

            case MainMenuState.TopsWindow:
                LeftMenuCups.GetComponent<UISprite>().spriteName = "MainMenuButtonActive";
                break;
            case MainMenuState.AttackMenu:
                AvtivateLeftMenuObj(LeftMenuAttack);
                break;
            case MainMenuState.WindowBattleCards:
                AvtivateLeftMenuObj(LeftMenuCards);
                break;
            case MainMenuState.WindowChestShop:
                AvtivateLeftMenuObj(LeftMenuChestShop);
                break;
        }
    }

    protected void AvtivateLeftMenuObj(GameObject obj)
    {
        // Switches the left menu into the off-planet look: planet entry on, build entry off, RecBg
        // on and the name background sprite off. Then it highlights obj.
        LeftMenuPlanet.SetActive(true);
        LeftMenuBuild.SetActive(false);
        RecBg.SetActive(true);
        SetActivePlayerNameBg(false);
        obj.GetComponent<UISprite>().spriteName = "MainMenuButtonActive";
    }

    public void DeAvtivateAllLeftMenuItem()
    {
        // Resets five entries to the inactive sprite. LeftMenuBuild and LeftMenuPlanet are not
        // listed because they are switched with SetActive instead.
        LeftMenuChestShop.GetComponent<UISprite>().spriteName = "MainMenuButton";
        LeftMenuCups.GetComponent<UISprite>().spriteName = "MainMenuButton";
        LeftMenuAttack.GetComponent<UISprite>().spriteName = "MainMenuButton";
        LeftMenuChat.GetComponent<UISprite>().spriteName = "MainMenuButton";
        LeftMenuCards.GetComponent<UISprite>().spriteName = "MainMenuButton";
    }

    public void SetDefaultMask()
    {
        // Marks the main controls as allowed in Start without changing whether they are active.
        // Null controls are skipped, and ChackStartControl can overwrite any entry later.
        if (startControlsMask == null)
        {
            startControlsMask = new Dictionary<GameObject, bool>();
        }

        addToStartMask(WinsInfo, true);
        addToStartMask(ShopBtn, true);
        addToStartMask(AttackBtn, true);
        addToStartMask(SettingsBtn, true);
        addToStartMask(ClansBtn, true);
        addToStartMask(MessagesBtn, true);
        addToStartMask(LeftMenu, true);
        addToStartMask(ResourceBars, true);
        addToStartMask(GoldBar, true);
        addToStartMask(GemsBtn, true);
        if (ChatSwitcher != null)
        {
            addToStartMask(ChatSwitcher.gameObject, true);
        }
        addToStartMask(StarsSlider, true);
        if (Comix != null)
        {
            addToStartMask(Comix.gameObject, true);
        }
    }

    private void addToStartMask(GameObject go, bool val)
    {
        if (go != null)
        {
            startControlsMask[go] = val;
        }
    }

    public void SetBlockGui(bool isBlocked, bool isActiveHintClickBinding = false)
    {
        // The click processor is set before the blocker's active state and is enabled only when
        // isActiveHintClickBinding is true, so a plain SetBlockGui(true) shows the blocker with
        // the processor off.
        GuiBlocker.GetComponent<GuiBlockerClickProcessor>().enabled = isActiveHintClickBinding;
        GuiBlocker.SetActive(isBlocked);
    }

    public void ShowNewLevelBanner(int level, bool isShow)
    {
        // Bound to OnLevelVariation in Init. The banner is spawned into DynamicContainer only when
        // isShow is true and _mode is GameState.Building.
        if (!isShow)
        {
            return;
        }

        if (_mode == GameState.Building)
        {
            GameObject goparticle = GenerateDynamic(NewLevelBanner, DynamicContainer);
            NewLevelBanner script = goparticle.GetComponent<NewLevelBanner>();
            script.SetLevelLabel(level);

            SoundManager.PlayOnce(SoundTrigger.Level_Up, false);
        }
    }

    public void SetActivePlayerNameBg(bool Active)
    {
        PlayerNameBg.GetComponent<UISprite>().enabled = Active;
    }

    public void ResizePlayerNameBg()
    {
        // A name label narrower than 63 pixels gets a fixed 90-pixel background, and the stretch
        // is left untouched. A wider label enables UIStretch instead. Example: width 40 gives a
        // 90-pixel background, and width 80 turns on the stretch.
        if (PlayerNameBg.transform.GetChild(0).GetComponent<UILabel>().width < 63)
        {
            PlayerNameBg.GetComponent<UISprite>().width = 90;
            return;
        }
        PlayerNameBg.GetComponent<UIStretch>().enabled = true;
    }

    public void ShowDialogReleaseBuilder(int price)
    {
        // The dialog methods from here on share rootContext.DialogWindow, so any field a method
        // does not set keeps the value left by the dialog shown before it. Each method pushes
        // DialogWindow only if it is not already current, so calling one while a dialog is open
        // replaces that dialog's content in place.
        rootContext.DialogWindow.Title = Localization.Localize("FreeBuilderTitle");
        rootContext.DialogWindow.Description = string.Format(Localization.Localize("FreeBuilderDesc"));
        rootContext.DialogWindow.IsCostOnButton = true;
        rootContext.DialogWindow.IsSingleButton = true;
        rootContext.DialogWindow.HasResource = false;
        rootContext.DialogWindow.HasResources = false;
        rootContext.DialogWindow.HideButtons = false;
        rootContext.DialogWindow.CostIcon = "MI_crystal";
        rootContext.DialogWindow.CostText = price.ToString(CultureInfo.InvariantCulture);
        rootContext.DialogWindow.ShowCloseButton = true;

        // The cost color is chosen by comparing the price with the player's current gems.
        rootContext.DialogWindow.CostColor = AlbevexHelper.GetColorPriceGem(price, UserProfileManager.GetGems());
        // When a builder is freed, the menus return to root and the popup layer is shown again.
        // Otherwise they return to root and the shop opens through TreasuresFromRoot.
        rootContext.DialogWindow.OnSingleButtonAction = delegate()
        {
            if (SectorUIManager.FreeBuilder())
            {
                BackToRoot();                
                popupManager.Show();
            }
            else
            {
                BackToRoot();
                ChangeState(MainMenuState.TreasuresFromRoot, true, false);
            }
        };
        rootContext.DialogWindow.CameraDepth = WINDOW_CAMERA_NORMAL_DEPTH;

        if (CurrentState != MainMenuState.DialogWindow)
        {
            ChangeState(MainMenuState.DialogWindow, true, false);
        }
    }

    public void ShowClanLeave(Action onConfirm)
    {
        this.rootContext.DialogWindow.Title = Localization.Localize("ClanDialogTitle");
        this.rootContext.DialogWindow.Description = Localization.Localize("LeaveClanDescription");
        this.rootContext.DialogWindow.IsSingleButton = false;
        this.rootContext.DialogWindow.HasResource = false;
        this.rootContext.DialogWindow.HasResources = false;
        this.rootContext.DialogWindow.HideButtons = false;
        this.rootContext.DialogWindow.ShowCloseButton = true;
        this.rootContext.DialogWindow.ConfirmButtonText = Localization.Localize("ConfirmButtonName");
        this.rootContext.DialogWindow.CancelButtonText = Localization.Localize("CancelButtonName");
        // The confirm button runs the caller's action as given, with no Back call, so onConfirm
        // itself decides how the dialog closes. The cancel button goes Back.
        this.rootContext.DialogWindow.OnConfirmButtonAction = onConfirm;
        this.rootContext.DialogWindow.OnCancelButtonAction = Back;
        this.rootContext.DialogWindow.CameraDepth = WINDOW_CAMERA_NORMAL_DEPTH;
        if (this.CurrentState != MainMenuState.DialogWindow)
        {
            this.ChangeState(MainMenuState.DialogWindow, true, false);
        }
    }

    public void ShowPlayerKikOut(Action onConfirm)
    {
        // Same wiring as ShowClanLeave, with an empty description; HideButtons is not set here.
        this.rootContext.DialogWindow.Title = Localization.Localize("ClanDialogTitle");
        this.rootContext.DialogWindow.Description = string.Empty;
        this.rootContext.DialogWindow.IsSingleButton = false;
        this.rootContext.DialogWindow.HasResource = false;
        this.rootContext.DialogWindow.HasResources = false;
        this.rootContext.DialogWindow.ShowCloseButton = true;
        this.rootContext.DialogWindow.ConfirmButtonText = Localization.Localize("ClanDialogBtn");
        this.rootContext.DialogWindow.CancelButtonText = Localization.Localize("CancelButtonName");
        this.rootContext.DialogWindow.OnConfirmButtonAction = onConfirm;
        this.rootContext.DialogWindow.OnCancelButtonAction = Back;
        this.rootContext.DialogWindow.CameraDepth = WINDOW_CAMERA_NORMAL_DEPTH;
        if (this.CurrentState != MainMenuState.DialogWindow)
        {
            this.ChangeState(MainMenuState.DialogWindow, true, false);
        }
    }

    public void ShowDialogUnsufficientGems(int missingGems)
    {
        this.rootContext.DialogWindow.Title = Localization.Localize("NoGemsTitle");
        // missingGems fills the description's format placeholder. The button returns to root and
        // opens the shop.
        this.rootContext.DialogWindow.Description = string.Format(Localization.Localize("NoGemsDescription"), missingGems);
        this.rootContext.DialogWindow.IsCostOnButton = false;
        this.rootContext.DialogWindow.IsSingleButton = true;
        this.rootContext.DialogWindow.HasResource = true;
        this.rootContext.DialogWindow.HasResources = false;
        this.rootContext.DialogWindow.IsSingleResource = true;
        this.rootContext.DialogWindow.HideButtons = false;
        this.rootContext.DialogWindow.ShowCloseButton = true;
        this.rootContext.DialogWindow.ResourceIcon = "MI_crystal";
        this.rootContext.DialogWindow.SingleButtonText = Localization.Localize("NoGemsBtn");
        this.rootContext.DialogWindow.OnSingleButtonAction = delegate
        {
            BackToRoot();
            ChangeState(MainMenuState.TreasuresFromRoot, true, false);
        };
        this.rootContext.DialogWindow.CameraDepth = WINDOW_CAMERA_NORMAL_DEPTH;
        if (this.CurrentState != MainMenuState.DialogWindow)
        {
            this.ChangeState(MainMenuState.DialogWindow, true, false);
        }
    }

    public void ShowDialogFinishNowREQUESTTROOPS(int price)
    {
        this.rootContext.DialogWindow.Title = Localization.Localize("ClanTroopsRequestGemsWindowCaption");
        this.rootContext.DialogWindow.Description = string.Format(Localization.Localize("ClanTroopsRequestGemsWindowText"), price);
        this.rootContext.DialogWindow.IsCostOnButton = true;
        this.rootContext.DialogWindow.IsSingleButton = true;
        this.rootContext.DialogWindow.HasResource = false;
        this.rootContext.DialogWindow.HasResources = false;
        this.rootContext.DialogWindow.HideButtons = false;
        this.rootContext.DialogWindow.ShowCloseButton = true;
        this.rootContext.DialogWindow.CostIcon = "MI_crystal";
        this.rootContext.DialogWindow.CostText = price.ToString(CultureInfo.InvariantCulture);
        this.rootContext.DialogWindow.CostColor = AlbevexHelper.GetColorPriceGem(price, UserProfileManager.GetGems());
        // The button boosts the clan castle's cooldown and then closes the dialog with Back. The
        // popup layer is not shown again here, unlike in the finish-now dialogs.
        this.rootContext.DialogWindow.OnSingleButtonAction = delegate
        {
            this.SectorUIManager.GetBuilding<IClanCastleBuillding>().BoostCooldown();
            Back();
        };
        this.rootContext.DialogWindow.CameraDepth = WINDOW_CAMERA_NORMAL_DEPTH;


        if (this.CurrentState != MainMenuState.DialogWindow)
        {
            this.ChangeState(MainMenuState.DialogWindow, true, false);
        }
    }

    public void ShowDialogFinishNowUPGRADE(string buildName, int price)
    {
        this.rootContext.DialogWindow.Title = Localization.Localize("FinishUpgradeCaption");
        this.rootContext.DialogWindow.Description = string.Format(Localization.Localize("FinishUpgradeDesc"), buildName, price);
        this.rootContext.DialogWindow.IsCostOnButton = true;
        this.rootContext.DialogWindow.IsSingleButton = true;
        this.rootContext.DialogWindow.HasResource = false;
        this.rootContext.DialogWindow.HasResources = false;
        this.rootContext.DialogWindow.HideButtons = false;
        this.rootContext.DialogWindow.ShowCloseButton = true;
        this.rootContext.DialogWindow.CostIcon = "MI_crystal";
        this.rootContext.DialogWindow.CostText = price.ToString(CultureInfo.InvariantCulture);
        this.rootContext.DialogWindow.CostColor = AlbevexHelper.GetColorPriceGem(price, UserProfileManager.GetGems());
        // The button pays price through BoostProcess, then goes Back and shows the popup layer
        // again. The construction, spell and obstacle finish-now dialogs follow the same pattern
        // with other texts.
        this.rootContext.DialogWindow.OnSingleButtonAction = delegate
        {
            this.SectorUIManager.BoostProcess(price);
            Back();
            popupManager.Show();
        };
        this.rootContext.DialogWindow.CameraDepth = WINDOW_CAMERA_NORMAL_DEPTH;


        if (this.CurrentState != MainMenuState.DialogWindow)
        {
            this.ChangeState(MainMenuState.DialogWindow, true, false);
        }
    }

    public void ShowDialogFinishNowCONSTRUCTION(string buildName, int price)
    {
        this.rootContext.DialogWindow.Title = Localization.Localize("FinishConstructionCaption");
        this.rootContext.DialogWindow.Description = string.Format(Localization.Localize("FinishConstructionDesc"), buildName, price);
        this.rootContext.DialogWindow.IsCostOnButton = true;
        this.rootContext.DialogWindow.IsSingleButton = true;
        this.rootContext.DialogWindow.HasResource = false;
        this.rootContext.DialogWindow.HasResources = false;
        this.rootContext.DialogWindow.HideButtons = false;
        this.rootContext.DialogWindow.ShowCloseButton = true;
        this.rootContext.DialogWindow.CostIcon = "MI_crystal";
        this.rootContext.DialogWindow.CostText = price.ToString(CultureInfo.InvariantCulture);
        this.rootContext.DialogWindow.CostColor = AlbevexHelper.GetColorPriceGem(price, UserProfileManager.GetGems());
        this.rootContext.DialogWindow.OnSingleButtonAction = delegate
        {
            this.SectorUIManager.BoostProcess(price);
            Back();
            popupManager.Show();
        };
        this.rootContext.DialogWindow.CameraDepth = WINDOW_CAMERA_NORMAL_DEPTH;


        if (this.CurrentState != MainMenuState.DialogWindow)
        {
            this.ChangeState(MainMenuState.DialogWindow, true, false);
        }
    }

    public void ShowDialogFinishNowSPELL(string name, int price)
    {
        this.rootContext.DialogWindow.Title = Localization.Localize("FinishUpgradeCaption");
        this.rootContext.DialogWindow.Description = string.Format(Localization.Localize("FinishUpgradeCaption"), name, price);
        this.rootContext.DialogWindow.IsCostOnButton = true;
        this.rootContext.DialogWindow.IsSingleButton = true;
        this.rootContext.DialogWindow.HasResource = false;
        this.rootContext.DialogWindow.HasResources = false;
        this.rootContext.DialogWindow.HideButtons = false;
        // ShowCloseButton is not set in this method, so it keeps the value left by the previous
        // dialog.
        this.rootContext.DialogWindow.CostIcon = "MI_crystal";
        this.rootContext.DialogWindow.CostText = price.ToString(CultureInfo.InvariantCulture);
        this.rootContext.DialogWindow.CostColor = AlbevexHelper.GetColorPriceGem(price, UserProfileManager.GetGems());
        this.rootContext.DialogWindow.OnSingleButtonAction = delegate
        {
            this.SectorUIManager.BoostProcess(price);
            Back();
            popupManager.Show();
        };
        this.rootContext.DialogWindow.CameraDepth = WINDOW_CAMERA_NORMAL_DEPTH;

        if (this.CurrentState != MainMenuState.DialogWindow)
        {
            this.ChangeState(MainMenuState.DialogWindow, true, false);
        }
    }

    public void ShowError(string errorKey, Action callback = null, string titleKey = "Error", int id = 0, string btnTitle = "AttackNotificationButtonCaption", bool useBack = true)
    {
        this.rootContext.DialogWindow.Title = Localization.Localize(titleKey);
        // Error dialog with a single button and no close button, drawn at depth 100. A nonzero id
        // is appended to the text, so id 42 adds " id = 42" after the localized error.
        this.rootContext.DialogWindow.Description = Localization.Localize(errorKey) + (id == 0 ? string.Empty : " id = " + id);
        this.rootContext.DialogWindow.IsCostOnButton = false;
        this.rootContext.DialogWindow.IsSingleButton = true;
        this.rootContext.DialogWindow.HasResource = false;
        this.rootContext.DialogWindow.HasResources = false;
        this.rootContext.DialogWindow.HideButtons = false;
        this.rootContext.DialogWindow.SingleButtonText = Localization.Localize(btnTitle);
        this.rootContext.DialogWindow.ShowCloseButton = false;
        // The button runs Back when useBack is true and then callback.TryCall().
        this.rootContext.DialogWindow.OnSingleButtonAction = delegate
        {
            if (useBack)
            {
                Back();
            }
            
            callback.TryCall();
        };
        this.rootContext.DialogWindow.CameraDepth = WINDOW_CAMERA_INFO_DEPTH;


        if (this.CurrentState != MainMenuState.DialogWindow)
        {
            this.ChangeState(MainMenuState.DialogWindow, true, false);
        }
    }


    public void ShowInfoDialog(string titleKey, string descKey, bool isShowClose = false)
    {
        // Unlike the other dialogs, the info variants return at once if a dialog is already
        // current, so they never overwrite an open dialog. They also reset the resource and cost
        // fields explicitly.
        if (CurrentState == MainMenuState.DialogWindow)
        {
            return;
        }
        this.rootContext.DialogWindow.Title = Localization.Localize(titleKey);
        this.rootContext.DialogWindow.Description = Localization.Localize(descKey);
        this.rootContext.DialogWindow.ResourceIcon = string.Empty;
        this.rootContext.DialogWindow.ResourceCount = 0;
        this.rootContext.DialogWindow.CostIcon = string.Empty;
        this.rootContext.DialogWindow.CostValue = 0;
        this.rootContext.DialogWindow.CostColor = Color.white;
        this.rootContext.DialogWindow.IsCostOnButton = false;
        this.rootContext.DialogWindow.IsSingleButton = true;
        this.rootContext.DialogWindow.HasResource = false;
        this.rootContext.DialogWindow.HasResources = false;
        this.rootContext.DialogWindow.HideButtons = true;
        this.rootContext.DialogWindow.ShowCloseButton = true;
        this.rootContext.DialogWindow.CameraDepth = WINDOW_CAMERA_NORMAL_DEPTH;

        if (this.CurrentState != MainMenuState.DialogWindow)
        {
            this.ChangeState(MainMenuState.DialogWindow, true, false);
        }
    }

    public void ShowInfoDialog2(string titleKey, string descKey, Action OnConfirm)
    {
        if (CurrentState == MainMenuState.DialogWindow)
        {
            return;
        }
        this.rootContext.DialogWindow.Title = Localization.Localize(titleKey);
        this.rootContext.DialogWindow.Description = Localization.Localize(descKey);
        this.rootContext.DialogWindow.ResourceIcon = string.Empty;
        this.rootContext.DialogWindow.ResourceCount = 0;
        this.rootContext.DialogWindow.CostIcon = string.Empty;
        this.rootContext.DialogWindow.CostValue = 0;
        this.rootContext.DialogWindow.CostColor = Color.white;
        this.rootContext.DialogWindow.IsCostOnButton = false;
        this.rootContext.DialogWindow.HasResource = false;
        this.rootContext.DialogWindow.HasResources = false;
        this.rootContext.DialogWindow.HideButtons = false;
        this.rootContext.DialogWindow.ShowCloseButton = true;
        this.rootContext.DialogWindow.CameraDepth = WINDOW_CAMERA_NORMAL_DEPTH;
        this.rootContext.DialogWindow.IsSingleButton = false;
        this.rootContext.DialogWindow.ConfirmButtonText = Localization.Localize("BuildingCancelName");
        this.rootContext.DialogWindow.CancelButtonText = Localization.Localize("BuildingConfirmName");
        // OnConfirmButtonAction only goes Back, while OnCancelButtonAction goes Back and then runs
        // OnConfirm.
        this.rootContext.DialogWindow.OnConfirmButtonAction = Back;
        this.rootContext.DialogWindow.OnCancelButtonAction = delegate
        {
            Back();
            OnConfirm.TryCall();
        };

        if (this.CurrentState != MainMenuState.DialogWindow)
        {
            this.ChangeState(MainMenuState.DialogWindow, true, false);
        }
    }

    public void ShowInfoDialog3(string title, string desc, Action OnConfirm)
    {
        if (CurrentState == MainMenuState.DialogWindow)
        {
            return;
        }
        // Same as ShowInfoDialog2, except that title and desc are used as given rather than
        // localized, and the continue-for-free button is turned off.
        this.rootContext.DialogWindow.Title = title;
        this.rootContext.DialogWindow.Description = desc;
        this.rootContext.DialogWindow.ResourceIcon = string.Empty;
        this.rootContext.DialogWindow.ResourceCount = 0;
        this.rootContext.DialogWindow.CostIcon = string.Empty;
        this.rootContext.DialogWindow.CostValue = 0;
        this.rootContext.DialogWindow.CostColor = Color.white;
        this.rootContext.DialogWindow.IsCostOnButton = false;
        this.rootContext.DialogWindow.HasResource = false;
        this.rootContext.DialogWindow.HasResources = false;
        this.rootContext.DialogWindow.HideButtons = false;
        this.rootContext.DialogWindow.ShowBtnContinueForFree = false;
        this.rootContext.DialogWindow.ShowCloseButton = true;
        this.rootContext.DialogWindow.CameraDepth = WINDOW_CAMERA_NORMAL_DEPTH;
        this.rootContext.DialogWindow.IsSingleButton = false;
        this.rootContext.DialogWindow.ConfirmButtonText = Localization.Localize("BuildingCancelName");
        this.rootContext.DialogWindow.CancelButtonText = Localization.Localize("BuildingConfirmName");
        this.rootContext.DialogWindow.OnConfirmButtonAction = Back;
        this.rootContext.DialogWindow.OnCancelButtonAction = delegate
        {
            Back();
            OnConfirm.TryCall();
        };

        if (this.CurrentState != MainMenuState.DialogWindow)
        {
            this.ChangeState(MainMenuState.DialogWindow, true, false);
        }
    }

    public void ShowAttackPrice(int price, Action onAttack)
    {
        this.rootContext.DialogWindow.Title = Localization.Localize("GalaxyBlackHoleButtonCaption");
        this.rootContext.DialogWindow.Description = string.Format(Localization.Localize("GalaxyBlackHoleButtonCaption"), price);
        this.rootContext.DialogWindow.IsCostOnButton = true;
        this.rootContext.DialogWindow.IsSingleButton = true;
        this.rootContext.DialogWindow.HasResource = false;
        this.rootContext.DialogWindow.HasResources = false;
        this.rootContext.DialogWindow.HideButtons = false;
        // Single-button price dialog in gold. The cost color compares price with the stored gold,
        // and the button runs onAttack without closing the dialog first.
        this.rootContext.DialogWindow.CostIcon = IconKeyMap.Format("Icon_Single_{0}", ResourceType.Gold);
        this.rootContext.DialogWindow.CostText = price.ToString(CultureInfo.InvariantCulture);
        this.rootContext.DialogWindow.CostColor = AlbevexHelper.GetColorPriceGem(price, UserProfileManager.GetResourceValue(ResourceType.Gold));
        this.rootContext.DialogWindow.OnSingleButtonAction = onAttack;
        this.rootContext.DialogWindow.CameraDepth = WINDOW_CAMERA_NORMAL_DEPTH;


        if (this.CurrentState != MainMenuState.DialogWindow)
        {
            this.ChangeState(MainMenuState.DialogWindow, true, false);
        }
    }

    public void ShowShieldDialog(Action onConfirm)
    {
        this.rootContext.DialogWindow.Title = Localization.Localize("ShieldOffWindowCaption");
        this.rootContext.DialogWindow.Description = Localization.Localize("ShieldOffWindowDesc");
        this.rootContext.DialogWindow.IsSingleButton = false;
        this.rootContext.DialogWindow.HasResource = false;
        this.rootContext.DialogWindow.HasResources = false;
        this.rootContext.DialogWindow.ConfirmButtonText = Localization.Localize("ConfirmButtonName");
        this.rootContext.DialogWindow.CancelButtonText = Localization.Localize("CancelButtonName");
        this.rootContext.DialogWindow.HideButtons = false;
        this.rootContext.DialogWindow.ShowCloseButton = true;
        // Confirm goes Back first and then runs onConfirm; cancel only goes Back. The end-attack,
        // end-replay, rebuild and cancel-confirmation dialogs below use the same two-button
        // wiring.
        this.rootContext.DialogWindow.OnConfirmButtonAction = delegate
        {
            Back();
            onConfirm.TryCall();
        };
        this.rootContext.DialogWindow.OnCancelButtonAction = Back;

        this.rootContext.DialogWindow.CameraDepth = WINDOW_CAMERA_NORMAL_DEPTH;
        if (this.CurrentState != MainMenuState.DialogWindow)
        {
            this.ChangeState(MainMenuState.DialogWindow, true, false);
        }
    }

    public void ShowEndAttackDialog(Action onConfirm)
    {
        this.rootContext.DialogWindow.Title = Localization.Localize("EndBattleConfirmationTitle");
        this.rootContext.DialogWindow.Description = Localization.Localize("EndBattleConfirmationDesc");
        this.rootContext.DialogWindow.IsSingleButton = false;
        this.rootContext.DialogWindow.HasResource = false;
        this.rootContext.DialogWindow.HasResources = false;
        this.rootContext.DialogWindow.ConfirmButtonText = Localization.Localize("EndBattleConfirmationButton");
        this.rootContext.DialogWindow.CancelButtonText = Localization.Localize("CancelButtonName");
        this.rootContext.DialogWindow.HideButtons = false;
        this.rootContext.DialogWindow.ShowCloseButton = true;
        this.rootContext.DialogWindow.OnConfirmButtonAction = delegate
        {
            Back();
            onConfirm.TryCall();
        };
        this.rootContext.DialogWindow.OnCancelButtonAction = Back;

        this.rootContext.DialogWindow.CameraDepth = WINDOW_CAMERA_NORMAL_DEPTH;
        if (this.CurrentState != MainMenuState.DialogWindow)
        {
            this.ChangeState(MainMenuState.DialogWindow, true, false);
        }
    }

    public void ShowEndReplayDialog(Action onConfirm)
    {
        this.rootContext.DialogWindow.Title = Localization.Localize("EndReplayConfirmationTitle");
        this.rootContext.DialogWindow.Description = Localization.Localize("EndReplayConfirmationDesc");
        this.rootContext.DialogWindow.IsSingleButton = false;
        this.rootContext.DialogWindow.HasResource = false;
        this.rootContext.DialogWindow.HasResources = false;
        this.rootContext.DialogWindow.ConfirmButtonText = Localization.Localize("EndBattleConfirmationButton");
        this.rootContext.DialogWindow.CancelButtonText = Localization.Localize("CancelButtonName");
        this.rootContext.DialogWindow.HideButtons = false;
        this.rootContext.DialogWindow.ShowCloseButton = true;
        this.rootContext.DialogWindow.OnConfirmButtonAction = delegate
        {
            Back();
            onConfirm.TryCall();
        };
        this.rootContext.DialogWindow.OnCancelButtonAction = Back;

        this.rootContext.DialogWindow.CameraDepth = WINDOW_CAMERA_NORMAL_DEPTH;
        if (this.CurrentState != MainMenuState.DialogWindow)
        {
            this.ChangeState(MainMenuState.DialogWindow, true, false);
        }
    }

    public void ShowDialogRemoveObstacle(string name, ResourceMap price, ResourceMap reward)
    {
        // Only the first entry of price and of reward is shown, and an empty map makes
        // ElementAt(0) throw. Example: a price of 500 of one resource and a reward of 3 of another
        // show cost 500 with the first resource's icon and reward 3 with the second's.
        int count = reward.ElementAt(0).Value;
        string iconKey = IconKeyMap.Format("Icon_Single_{0}", reward.ElementAt(0).Key);
        int priceVal = price.ElementAt(0).Value;
        string priceIcon = IconKeyMap.Format("Icon_Single_{0}", price.ElementAt(0).Key);
        rootContext.DialogWindow.Title = string.Format(Localization.Localize("RemoveObstacleName"), name);
        rootContext.DialogWindow.Description = string.Format(Localization.Localize("RemoveObstacleDesc"), name);
        rootContext.DialogWindow.IsCostOnButton = true;
        rootContext.DialogWindow.IsSingleButton = true;
        rootContext.DialogWindow.HasResource = true;
        rootContext.DialogWindow.HasResources = false;
        rootContext.DialogWindow.HideButtons = false;
        rootContext.DialogWindow.ShowCloseButton = true;
        rootContext.DialogWindow.CostIcon = priceIcon;
        rootContext.DialogWindow.CostText = priceVal.ToString(CultureInfo.InvariantCulture);
        rootContext.DialogWindow.CostColor = AlbevexHelper.GetColorPriceGem(priceVal, UserProfileManager.GetResourceValue(price.ElementAt(0).Key));
        rootContext.DialogWindow.ResourceCount = count;
        rootContext.DialogWindow.ResourceIcon = iconKey;
        rootContext.DialogWindow.OnSingleButtonAction = delegate
        {
            // The dialog closes before destruction of the obstacle is attempted.
            Back();
            SectorUIManager.GetObstacle().TryStartDestruction();
        };
        rootContext.DialogWindow.CameraDepth = WINDOW_CAMERA_NORMAL_DEPTH;
        if (this.CurrentState != MainMenuState.DialogWindow)
        {
            this.ChangeState(MainMenuState.DialogWindow, true, false);
        }
    }

    public void ShowDialogCoreActivation(ResourceMap price)
    {
        int priceVal = price.ElementAt(0).Value;
        rootContext.DialogWindow.Title = Localization.Localize("CoreActivationConfirmTitle");
        rootContext.DialogWindow.Description = string.Format(Localization.Localize("CoreActivationConfirmDesc"));
        rootContext.DialogWindow.SingleButtonText = string.Format(Localization.Localize("CoreActivationButtonName"));
        // Every price entry is listed as a resource line, each colored against the stored amounts.
        // The single cost fields further down still use only the first entry.
        rootContext.DialogWindow.Resources.Clear();
        foreach (var resourceType in price.Keys)
        {
            rootContext.DialogWindow.Resources.Add(new PriceContext()
            {
                Icon = IconKeyMap.Format("Icon_Single_{0}", resourceType),
                Value = price[resourceType],
                ValueString = ResourceType.MakeShortValue(price[resourceType]),
                ColorPrice = AlbevexHelper.GetPriceColor(price[resourceType], resourceType, UserProfileManager.GetStored())
            });
        }
        rootContext.DialogWindow.IsCostOnButton = false;
        rootContext.DialogWindow.IsSingleButton = true;
        rootContext.DialogWindow.HasResource = false;
        rootContext.DialogWindow.HasResources = true;
        rootContext.DialogWindow.HideButtons = false;
        rootContext.DialogWindow.ShowCloseButton = true;
        rootContext.DialogWindow.CostIcon = IconKeyMap.Format("Icon_Single_{0}", price.ElementAt(0).Key);
        rootContext.DialogWindow.CostText = priceVal.ToString(CultureInfo.InvariantCulture);
        rootContext.DialogWindow.CostColor = AlbevexHelper.GetColorPriceGem(priceVal, UserProfileManager.GetResourceValue(price.ElementAt(0).Key));
        // The selected object is cast with as, so it has to be an ICore at the moment the button
        // is pressed.
        rootContext.DialogWindow.OnSingleButtonAction = delegate
        {
            Back();
            (SectorUIManager.GetSelectedObj() as ICore).TryStartCoreActivation();
        };
        rootContext.DialogWindow.CameraDepth = WINDOW_CAMERA_NORMAL_DEPTH;
        if (this.CurrentState != MainMenuState.DialogWindow)
        {
            this.ChangeState(MainMenuState.DialogWindow, true, false);
        }
    }

    public void ShowRebuildClanCastle(Action onConfirm)
    {
        this.rootContext.DialogWindow.Title = Localization.Localize("ClanBuildingRebuildTitle");
        this.rootContext.DialogWindow.Description = Localization.Localize("ClanBuildingRebuildCaption");
        this.rootContext.DialogWindow.IsSingleButton = false;
        this.rootContext.DialogWindow.HasResource = false;
        this.rootContext.DialogWindow.HasResources = false;
        this.rootContext.DialogWindow.HideButtons = false;
        this.rootContext.DialogWindow.ShowCloseButton = true;
        this.rootContext.DialogWindow.ConfirmButtonText = Localization.Localize("ConfirmButtonName");
        this.rootContext.DialogWindow.CancelButtonText = Localization.Localize("CancelButtonName");
        this.rootContext.DialogWindow.OnConfirmButtonAction = delegate
        {
            Back();
            onConfirm.TryCall();
        };
        this.rootContext.DialogWindow.OnCancelButtonAction = Back;

        this.rootContext.DialogWindow.CameraDepth = WINDOW_CAMERA_NORMAL_DEPTH;
        if (this.CurrentState != MainMenuState.DialogWindow)
        {
            this.ChangeState(MainMenuState.DialogWindow, true, false);
        }
    }

    public void ShowCancelConfirmation(string title, string description, Action onConfirm)
    {

        this.rootContext.DialogWindow.Title = title;
        this.rootContext.DialogWindow.Description = description;
        this.rootContext.DialogWindow.IsSingleButton = false;
        this.rootContext.DialogWindow.HasResource = false;
        this.rootContext.DialogWindow.HasResources = false;
        this.rootContext.DialogWindow.HideButtons = false;
        this.rootContext.DialogWindow.ShowCloseButton = true;
        this.rootContext.DialogWindow.ConfirmButtonText = Localization.Localize("ConfirmButtonName");
        this.rootContext.DialogWindow.CancelButtonText = Localization.Localize("CancelButtonName");
        this.rootContext.DialogWindow.OnConfirmButtonAction = delegate
        {
            Back();
            onConfirm.TryCall();
        };
        this.rootContext.DialogWindow.OnCancelButtonAction = Back;

        this.rootContext.DialogWindow.CameraDepth = WINDOW_CAMERA_NORMAL_DEPTH;
        if (this.CurrentState != MainMenuState.DialogWindow)
        {
            this.ChangeState(MainMenuState.DialogWindow, true, false);
        }
    }
    

    public void ShowDialogFinishNowREMOVEOBSTACLE(string buildName, int price)
    {
        this.rootContext.DialogWindow.Title = Localization.Localize("FinishObstacleRemovalCaption");
        this.rootContext.DialogWindow.Description = string.Format(Localization.Localize("FinishObstacleRemovalDesc"), buildName, price);
        this.rootContext.DialogWindow.IsCostOnButton = true;
        this.rootContext.DialogWindow.IsSingleButton = true;
        this.rootContext.DialogWindow.HasResource = false;
        // HasResources is not set in this method and keeps the value left by the previous dialog.
        this.rootContext.DialogWindow.HideButtons = false;
        this.rootContext.DialogWindow.ShowCloseButton = true;
        this.rootContext.DialogWindow.CostIcon = "MI_crystal";
        this.rootContext.DialogWindow.CostText = price.ToString(CultureInfo.InvariantCulture);
        this.rootContext.DialogWindow.CostColor = AlbevexHelper.GetColorPriceGem(price, UserProfileManager.GetGems());
        this.rootContext.DialogWindow.OnSingleButtonAction = delegate
        {
            this.SectorUIManager.BoostProcess(price);
            Back();
            popupManager.Show();
        };
        this.rootContext.DialogWindow.CameraDepth = WINDOW_CAMERA_NORMAL_DEPTH;


        if (this.CurrentState != MainMenuState.DialogWindow)
        {
            this.ChangeState(MainMenuState.DialogWindow, true, false);
        }
    }
    
    public void ShowDialogHomeBtn()
    {
        this.rootContext.DialogWindow.Title = Localization.Localize("DialogExitTitle");
        this.rootContext.DialogWindow.Description = Localization.Localize("DialogExitDescription");
        this.rootContext.DialogWindow.ConfirmButtonText = Localization.Localize("ConfirmButtonName");
        this.rootContext.DialogWindow.CancelButtonText = Localization.Localize("CancelButtonName");
        this.rootContext.DialogWindow.IsCostOnButton = false;
        this.rootContext.DialogWindow.IsSingleButton = false;
        this.rootContext.DialogWindow.HasResource = false;
        this.rootContext.DialogWindow.HideButtons = false;
        this.rootContext.DialogWindow.ShowCloseButton = true;
        this.rootContext.DialogWindow.IsSingleResource = false;
        // Confirm quits the application; cancel goes Back.
        this.rootContext.DialogWindow.OnConfirmButtonAction = delegate
        {
            Application.Quit();
        };
        this.rootContext.DialogWindow.OnCancelButtonAction = Back;

        this.rootContext.DialogWindow.CameraDepth = WINDOW_CAMERA_NORMAL_DEPTH;
        if (this.CurrentState != MainMenuState.DialogWindow)
        {
            this.ChangeState(MainMenuState.DialogWindow, true, false);
        }
    }

}
