// The Unity host's part of the start, and no more: points Settings at the servers' stand-in, builds scene 0 (LoadMainScena)
// and scene 1's root objects with the components and fields the start path uses, fills DataProvider from the game data
// file (Resources/GameData.json beside the program, copied from src/Resources), and runs the engine stand-in's frame loop,
// printing the log. Usage: host [http://127.0.0.1:<port>] [--edit-mode] [<frames>] (the server URL also from $GAME_SERVER_URL;
// default http://127.0.0.1:8080; PvP on port+1; --edit-mode ticks the scene's GameContext.EditMod). Without <frames> it runs
// until stopped (Ctrl+C).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Assets.Attack.Weapons.Bullets.Base;
using Assets.Loader;
using ru.albevex.orbix;
using ru.albevex.orbix.attack;
using ru.albevex.orbix.gui;
using ru.albevex.orbix.settings;
using ru.albevex.orbix.tutorial;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.data;
using ru.albevex.orbix.world.effects;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.world.model.buildings;
using ru.albevex.orbix.world.model.resources;
using ru.albevex.orbix.world.units;
using ru.albevex.orbix.world.model.sectors;
using ru.albevex.orbix.world.utils;
using src.PlanetTooltips;
using src.PopupSrc;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Host
{
    // GameContext.EditMod, the scene's inspector field: set before scene 1 wakes.
    public static bool EditMode;

    public static void Main(string[] args)
    {
        EditMode = args.Contains("--edit-mode");
        args = args.Where(a => a != "--edit-mode").ToArray();
        string url = args.Length > 0 && !int.TryParse(args[0], out _) ? args[0] : Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? "http://127.0.0.1:8080";
        int frames = args.Length > 0 && int.TryParse(args[args.Length - 1], out var n) ? n : -1;
        Console.CancelKeyPress += (s, e) => { e.Cancel = true; Application.Quit(); };
        Start(url);
        // Each frame steps the time that really passed since the last one (its work and the sleep), at about 30 frames a
        // second, so that the game's clock keeps the wall clock's pace.
        var clock = System.Diagnostics.Stopwatch.StartNew();
        double last = 0;
        for (int i = 0; (frames < 0 || i < frames) && !EngineLoop.QuitRequested; i++)
        {
            Thread.Sleep(33);
            double now = clock.Elapsed.TotalSeconds;
            EngineLoop.Step((float)(now - last));
            last = now;
        }
        EngineLoop.Quit();
    }

    // Points the server addresses at the stand-in and loads scene 0, as the player starts the app.
    public static void Start(string url)
    {
        var uri = new Uri(url);
        string root = uri.GetLeftPart(UriPartial.Authority) + "/";
        Settings.SERVER_URL_MAIN = root + "orbix_android-1.0/";
        Settings.SERVER_URL_CLAN = root + "orbix_android-1.0/clan/";
        Settings.SERVER_URL_STAT = root + "orbix_android_stat/";
        Settings.SOCKET_SERVER_URL = uri.Host;
        Settings.SOCKET_SERVER_PORT = uri.Port + 1;
        // The project's asset folders that the edit mode's mission and units editors save into.
        Directory.CreateDirectory(Application.dataPath + "/resources/levels");
        Directory.CreateDirectory(Application.dataPath + "/resources/EditModData");
        // The units editor's files beside the levels, as the game ships them (no units), where missing.
        foreach (var name in new[] { "Units.txt", "ClanUnits.txt" })
            if (!File.Exists(Application.dataPath + "/resources/EditModData/" + name)) File.Copy(Path.Combine(Resources.Root, "EditModData", name), Application.dataPath + "/resources/EditModData/" + name);
        SceneManager.SceneBuilder = BuildScene;
        BuildScene(0);
    }

    static void BuildScene(int index)
    {
        Debug.Log("[host] scene " + index);
        if (index == 0) { Root("LoadMainScena").AddComponent<LoadMainScena>(); Activate(); return; }

        var data = Root("DataProvider").AddComponent<DataProvider>();

        var ui = Root("UI Root");
        var uiCamera = Child(ui, "Camera");
        uiCamera.AddComponent<Camera>();
        uiCamera.AddComponent<UICamera>();
        var shared = uiCamera.AddComponent<SharedObjects>();
        shared.GuiWindows = Child(uiCamera, "GuiWindows").transform;
        shared.GuiMainMenu = Child(uiCamera, "GuiMainMenu").transform;
        var mm = uiCamera.AddComponent<MainMenuController>();
        // The sector popup: its label, button row and fade, and a button prefab of each kind it adds.
        mm.popupManager = Child(uiCamera, "PopupManager").AddComponent<PopupManager>();
        mm.popupManager.gameObject.AddComponent<TweenAlpha>();
        Wire(mm.popupManager);
        mm.popupManager.buttonPrototypes = Each(typeof(PopupButtonBase));
        mm.GuiBlocker = Child(uiCamera, "GuiBlocker");
        mm.GuiBlocker.AddComponent<GuiBlockerClickProcessor>();
        // The toast messages: their camera, the point they stack under and the label each one is copied from.
        mm.MessagesCamera = Child(uiCamera, "MessagesCamera");
        mm.MessageLabelPsition = Child(uiCamera, "Messages").transform;
        mm.MessageLabelPrototype = Prefab("MessageLabel", typeof(UILabel), typeof(src.Interfaces.KillGameObject), typeof(TweenScale), typeof(TweenAlpha)).GetComponent<UILabel>();
        // The level-up banner (its fade, touch area and level label; shown 3 s, then fading for 1 s) and where it is copied to.
        var banner = Prefab("NewLevelBanner", typeof(NewLevelBanner)).GetComponent<NewLevelBanner>();
        banner.duration = 3;
        banner.tweenerDuration = 1;
        mm.NewLevelBanner = banner.gameObject;
        mm.DynamicContainer = Child(uiCamera, "DynamicContainer");
        // The send-troops popup a chat row's button opens, with its close button.
        mm.BindPopUpSendTroopsPref = Prefab("PopUpSendTroops", typeof(src.Interfaces.BindPopUpInWindow));
        if (!mm.BindPopUpSendTroopsPref.GetComponentInChildren<OnClickHidePopupInWind>(true)) Child(mm.BindPopUpSendTroopsPref, "CloseBtn").AddComponent<OnClickHidePopupInWind>();
        // The start controls pages (the edit mode's too), found by MenuBuilder by name: their references, the left menu's
        // sprites and the name plate.
        foreach (var name in new[] { "StartMenuControls", "EditModeStartMenuControls" })
        {
            var start = Page<StartMenuController>(shared.GuiMainMenu, name);
            foreach (var g in new[] { start.LeftMenuShips, start.LeftMenuCups, start.LeftMenuAttack, start.LeftMenuChat, start.LeftMenuCards, start.PlayerNameBg }) g.AddComponent<UISprite>();
            start.PlayerNameBg.AddComponent<UIStretch>();
            Child(start.PlayerNameBg, "Label").AddComponent<UILabel>();
            // Its buttons' own components: each left menu item and button opens its window (back to the planet for the
            // planet item), the attack button the battle cards, the planet button reloads the own planet.
            foreach (var (button, state) in new[] { (start.LeftMenuShips, MainMenuState.WindowChestShop), (start.LeftMenuCups, MainMenuState.TopsWindow),
                (start.LeftMenuAttack, MainMenuState.AttackMenu), (start.LeftMenuCards, MainMenuState.WindowBattleCards), (start.LeftMenuBuild, MainMenuState.Shop),
                (start.LeftMenuPlanet, MainMenuState.Start), (start.ShopBtn, MainMenuState.Shop), (start.SettingsBtn, MainMenuState.SettingsWindow),
                (start.ClansBtn, MainMenuState.Clan), (start.MessagesBtn, MainMenuState.LogAndInbox), (start.FriendsBtn, MainMenuState.Friends),
                (start.ReloginBtn, MainMenuState.ReloginWindow), (start.EditModeShopBtn, MainMenuState.EditModeShop), (start.EditModeConsoleBtn, MainMenuState.EditModeConsole),
                (start.EditModeUnitsBtn, MainMenuState.EditModeUnits), (start.EditModeReplayBtn, MainMenuState.EditModeReplay), (start.EditModeCardsBtns, MainMenuState.EditModeCards) })
            {
                var informer = button.AddComponent<MainMenuBtnInformer>();
                informer.NewState = state;
                informer.IsNext = state != MainMenuState.Start;
            }
            start.AttackBtn.AddComponent<AttackButtonInformer>();
            start.PlanetBtn.AddComponent<PlanetButtonInformer>();
        }
        // The visit's controls: the attack on the visited player.
        Page<AttacVisitBtnInfo>(Child(shared.GuiMainMenu.gameObject, "VisitMenuControls").transform, "AttackBtn");
        // The attack page's countdown label, which it hands to MainMenuController; the info popup's label.
        Page<RegisterAttackUI>(shared.GuiMainMenu, "Attack");
        Child(shared.GuiMainMenu.gameObject, "PopUpInfo").AddComponent<UILabel>();
        // The chat page: its switcher, and under its tabs a scroll for each kind of chat page, which the switcher tells apart.
        // It wakes when MenuBuilder loads it after the planet, as the page's prefab does.
        var chat = Child(shared.GuiMainMenu.gameObject, "Chat").AddComponent<ChatSwitcher>();
        chat.Tabs = Child(chat.gameObject, "Tabs");
        chat.ClanScroll = Scroll(chat.Tabs, ChatPageContext.PageType.clan);
        chat.GlobalScroll = Scroll(chat.Tabs, ChatPageContext.PageType.global);
        Wire(chat);
        chat.gameObject.SetActive(false);
        // The attack menu window (AttackMenuContext's ships board): the board with its stars chest on a child and the prefab
        // of its ship slots, and the duel button under WindowBg/btnPvp, where the tutorial's arrow finds it. It wakes when
        // MenuBuilder loads the windows after the planet.
        var attackMenu = Child(shared.GuiWindows.gameObject, "AttackMenu");
        var board = Page<ShipsBoardViewBinding>(attackMenu.transform, "ShipsBoard");
        board.itemPrefub = Prefab("ShipsItem", typeof(ShipsItemViewBinding));
        Page<ShipStarsItemViewBinding>(board.transform, "StarsShip");
        Page<AttackRandomPlanetButtonInformer>(Child(Child(attackMenu, "WindowBg"), "btnPvp").transform, "btn").IsPvp = true;
        attackMenu.SetActive(false);
        var reconnect = Page<ReconnectPrompt>(shared.GuiWindows, "ReconnectPrompt").gameObject;
        foreach (var g in new[] { Child(reconnect, "Title"), Child(reconnect, "Desc"), Child(Child(reconnect, "ButtonConfirm"), "Label") }) g.AddComponent<UILabel>();
        var comix = Page<ComixInformer>(shared.GuiWindows, "Comix");
        comix.tweenArrow.AddComponent<TweenPosition>();
        // Its speakers, their full-screen backgrounds and the finger start hidden: each step shows its own.
        foreach (var g in new[] { comix.GoodCharacter, comix.BadCharacter, comix.GoodCharacterBigBg, comix.BadCharacterBigBg, comix.finger }) g.SetActive(false);
        // The comic's backgrounds, whose tap moves the tutorial on.
        comix.GoodCharacterBigBg.AddComponent<ComixBgOnClick>();
        comix.BadCharacterBigBg.AddComponent<ComixBgOnClick>();
        // The dialog window, with the back button on its background.
        var dialog = Page<DialogView>(shared.GuiWindows, "DialogWindow").gameObject;
        Page<BackDialogBtn>(dialog.transform, "bg");
        dialog.SetActive(false);
        // The debug window's buttons: the last PvP battle's replay (the battle whose id it shows) and the saved profile's
        // reset; the search for an opponent's cancel button.
        var debug = Child(shared.GuiWindows.gameObject, "Debug");
        Page<PlayLastReplayBtn>(debug.transform, "PlayLastReplayBtn");
        Page<ClearPlayerPrefsButton>(debug.transform, "ClearPlayerPrefsButton");
        Page<CancelSearchEnemy>(Child(shared.GuiWindows.gameObject, "SearchOpponent").transform, "CancelBtn");
        // The duel's page and its emotes: an animator with a clip (its length is the emote's time) on each animated one, a
        // label on each text one.
        var smiles = Page<SmilesController>(shared.GuiMainMenu, "AttackPVP");
        foreach (var g in new[] { smiles.SmilePlayerAngry, smiles.SmilePlayerCool, smiles.SmilePlayerCry, smiles.SmilePlayerHappy,
            smiles.SmileEnemyAngry, smiles.SmileEnemyCool, smiles.SmileEnemyCry, smiles.SmileEnemyHappy })
            g.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController { animationClips = new[] { new AnimationClip { length = 1f } } };
        smiles.smilePlayerTxt.AddComponent<UILabel>();
        smiles.smileEnemyTxt.AddComponent<UILabel>();
        // The card row's start, which the tutorial's swipe hint is placed by and which tells it to the attack's context when
        // it wakes: the page wakes when a duel shows it, once that context is there.
        var cards = Child(Child(smiles.gameObject, "Cards"), "Grid");
        Child(cards, "CardFromPos").AddComponent<SetAttackCardItemPos>();
        // The rows of the dealt attack and defence cards: a view of each card, whose swap animation (its clip's two events:
        // the swap, then the end) tells the card when it may be played again.
        var card = Prefab("AttackCard", typeof(BufferNguiItemDataContext), typeof(SwapAnimeController)).GetComponent<SwapAnimeController>();
        card.animation.clip = new AnimationClip { length = 0.5f, events = new[] { new AnimationEvent { time = 0.25f }, new AnimationEvent { time = 0.5f } } };
        foreach (var (row, path) in new[] { (cards, "AttackPVP.AvailableCard"), (Child(Child(smiles.gameObject, "DefenceCards"), "Grid"), "AttackPVP.AvailableDefence") })
        {
            row.AddComponent<NguiListItemTemplate>().Template = card.gameObject;
            row.AddComponent<NguiItemsSourceBinding>().Path = path;
        }
        smiles.gameObject.SetActive(false);

        var loader = Root("Loader");
        loader.AddComponent<Camera>();
        loader.AddComponent<UIPanel>();
        var loaderService = loader.AddComponent<LoaderService>();
        loaderService.informers = new LoaderInformer[0];

        var rootModel = Root("RootModel").AddComponent<RootModel>();
        // The root data context over the pages, whose bindings find it up their hierarchy.
        rootModel.view = ui.AddComponent<NguiRootContext>();

        var world = Root("World");
        var app = Child(world, "ApplicationManager").AddComponent<ApplicationManager>();
        app.loader = loaderService;
        app.soundManager = Child(app.gameObject, "SoundManager");
        app.gameObjectPool = Child(app.gameObject, "GameObjectPool").AddComponent<GameObjectPool>();
        // The world's camera under its rig (the camera's parent, to which GameCamera is added), with its planet rotater:
        // it wakes after ApplicationManager, whose Start loads the common data the rotater's Start reads.
        var mainCamera = Child(Root("CameraRig"), "Main Camera");
        mainCamera.AddComponent<Camera>();
        mainCamera.tag = "MainCamera";
        mainCamera.AddComponent<InertiaExponentialRotater>();
        // Sends the first error or exception of the log to the server as a crash log.
        Root("DebugService").AddComponent<DebugService>();
        // Last to wake, as in the scene: the container's services reach RootModel.instance while Main is built.
        Root("GameContext").AddComponent<GameContext>().EditMod = EditMode;
        Activate();
        DataProvider.LoadFrom(File.ReadAllText(Path.Combine(Resources.Root, "GameData.json")));
        Prefabs(app, data);

        // The preloader's view: prints the progress, and the planet's sectors and buildings once it is at 100.
        MonoInjection.Container.Build<IPreloaderManager>().OnCahngeProgress += p =>
        {
            Debug.Log("[host] preloader " + p + "%");
            var planet = world.transform.Find(Settings.USER_PLANET_NAME);
            if (p == 100 && planet)
                Debug.Log("[host] planet: " + planet.GetComponentsInChildren<PlanetSector>().Length + " sectors; buildings: "
                    + string.Join(", ", planet.GetComponentsInChildren<Building>().Select(b => b.GetType().Name + " " + b.GetBuildingTypeId() + " level " + b.GetLevel())));
        };
    }

    // The inspector arrays: blank placeholders for the ids the data and the code use.
    static void Prefabs(ApplicationManager app, DataProvider data)
    {
        var terrains = Enum.GetValues(typeof(Assets.World.Terrain.TerrainType)).Cast<int>().ToArray();
        app.sectors = Unique("Sector", terrains, typeof(SpriteRenderer));
        app.sectorShifts = Unique("SectorShift", terrains, typeof(SectorShift));
        app.plates = Unique("Plate", terrains.Append(6), typeof(SpriteRenderer));
        app.islands = Unique("Island", data.IslandData.Select(r => r.ViewPrefix).Distinct(), typeof(SpriteRenderer), typeof(IslandSector));
        app.obstacles = Unique("Obstacle", data.ObstacleData.Select(r => r.ObstacleID), typeof(SpriteRenderer));
        app.covers = Unique("Cover", data.CampLimitData.Select(r => r.THLevel), typeof(Cover));
        app.otherDecor = Unique("OtherDecor", new[] { 0 }).Concat(Unique("OtherDecor", new[] { 1 }, typeof(CampLimitsManager)))
            .Concat(Unique("OtherDecor", new[] { 2 }, typeof(PlanetUndergroundSource))).Concat(Unique("OtherDecor", new[] { 3 })).Concat(Unique("OtherDecor", new[] { 4 }, typeof(UILabel)))
            .Concat(Unique("OtherDecor", new[] { 6 })).ToArray();
        if (!app.otherDecor[0].prefab.transform.Find("Core"))
        {
            // The core, and its activation effect on an object of its own, hidden until an activation shows it.
            var core = Child(app.otherDecor[0].prefab, "Core").AddComponent<Core>();
            core.activateEffect = Child(core.gameObject, "ActivateEffect").AddComponent<Animator>();
            core.activateEffect.gameObject.SetActive(false);
        }
        if (!app.otherDecor[3].prefab.transform.Find("timerLbl")) Child(app.otherDecor[3].prefab, "timerLbl");
        app.units = Unique("Unit", new[] { -1 }, typeof(NeutralGroundMoveState), typeof(BuilderController)).Concat(Unique("Unit", new[] { -2 }, typeof(SheepRoamingState), typeof(SheepController)))
            .Concat(Unique("Unit", new[] { -3, -4 }, typeof(PeasantRoamingState), typeof(PeasantController)))
            // A unit of each id from 0: the army camp's figures (ArmyCampUnits.Init) and a battle's units.
            .Concat(Unique("Unit", Enumerable.Range(0, data.UnitData.Max(u => u.TypeID) + 1), typeof(AnimationEventInformer), typeof(Animator), typeof(UnitControllerrInformer))).ToArray();
        app.effects = Each(typeof(BaseVFX));
        // A particle effect plays for its first particle system's duration.
        foreach (var e in app.effects.Select(g => g.GetComponent<ParticleEffectBase>()).Where(e => e && e.particles.Length == 0)) e.particles = new[] { e.gameObject.AddComponent<ParticleSystem>() };
        // The loot effect: its count label (which it hides) and particle systems on children, one of them per resource type.
        foreach (var e in app.effects.Select(g => g.GetComponent<CollectResourcesEffect>()).Where(e => e && e.effectPropertys.Count == 0))
        {
            e.countLbl = Child(e.gameObject, "countLbl").AddComponent<UILabel>();
            e.effectPropertys = Enum.GetValues(typeof(ResourceTypeEnum)).Cast<ResourceTypeEnum>().Select(t => new CollectResourcesEffect.ResourceEffectPropertys
                { type = t, go = Child(e.gameObject, t.ToString()), Bursts = new List<CollectResourcesEffect.BurstsPropertys>() }).ToList();
            foreach (var g in e.effectPropertys.Select(p => p.go).Concat(new[] { e.commonEffect1, e.commonEffect2 })) g.AddComponent<ParticleSystem>();
        }
        // The sectors' shapes (by terrain and the form 0 the planets use), decors and underground sectors.
        app.shapes = Unique("Shape", terrains.Select(t => PlanetHelper.GetUniqueShapeId((short)t, 0)));
        app.front_decors = Unique("FrontDecor", data.FrontDecorationData.Select(r => r.id));
        app.back_decors = Unique("BackDecor", data.BackDecorationData.Select(r => r.id));
        app.undergroundSectors = Unique("UndergroundSector", terrains);
        // A battle's spells, buffs and a bullet named after each weapon. A spell carries the spell class named after it (Lightning: LightningSpell).
        app.spells = data.SpellData.GroupBy(r => r.TypeID).SelectMany(g => Unique("Spell", new[] { g.Key }, typeof(SpellBase).Assembly.GetType(g.First().NameKey + "Spell"))).ToArray();
        app.buffs = Each(typeof(BuffBase));
        app.bulletsAll = data.WeaponData.Select(r => r.InternalName).Distinct().Select(name => Prefab("Bullet/" + name, typeof(BulletBase))).ToArray();
        // A bullet's hit effect.
        foreach (var b in app.bulletsAll.Select(g => g.GetComponent<BulletBase>()).Where(b => !b.end.GetComponent<BaseVFX>())) b.end.AddComponent<StillEffect>();
        // By BuildingHintType id, the informer HintsController takes from each.
        app.buildingHints = new[] { typeof(PBInformer), typeof(PBUnitInformer), typeof(PBCoreInformer), typeof(ProductionTooltipInformer), typeof(UpgradeTooltipInformer),
            typeof(ArmyCampFullInformer), typeof(StorageTooltipInformer), typeof(HPTooltipInformer), typeof(IslandHpTooltipInformer), typeof(BoostFriendTooltipArmyInformer),
            typeof(BoostFriendTooltipBuildingInformer), typeof(BoostFriendTooltipUndSourceInformer) }.Select((t, id) => Prefab("BuildingHint" + id, t)).ToArray();
        app.buildingChest = Prefab("BuildingChest");
        app.constructionYardPrefab = Prefab("ConstructionYard");
        app.missionPlanet = Prefab("MissionPlanet");
        app.buildingsPrefabs = BuildingType.buildings.Select(b => new BuldingPrefabs { uniqueId = b.Key, prefabs = new[] { Prefab("Building" + b.Key, View(b.Value.BuildingClass)) } }).ToArray();
        // The animators of what fights, with a controller (of no clips).
        foreach (var a in app.units.Select(u => u.prefab).Concat(app.buildingsPrefabs.SelectMany(b => b.prefabs)).Select(g => g.GetComponent<Animator>()).Where(a => a))
            a.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("Animators/Placeholder");
    }

    // A UI page that MenuBuilder.LoadPage finds by name, with the component the code takes from it, wired.
    static T Page<T>(Transform parent, string name) where T : Component { var c = Child(parent.gameObject, name).AddComponent<T>(); Wire(c); return c; }

    // A chat scroll of one kind of page: a vertical table of rows of their own heights (a row's size for the count that
    // fits), and the message prefab its rows are copied from.
    static ChatScroll Scroll(GameObject parent, ChatPageContext.PageType type)
    {
        var scroll = Child(parent, type + "Scroll").AddComponent<ChatScroll>();
        scroll.PageType = type;
        scroll.aligment = InfiniteScroll.Aligment.vertical;
        scroll.scrollType = InfiniteScroll.ScrollType.table;
        scroll.table = Child(scroll.gameObject, "Table").AddComponent<UITable>();
        scroll.grid = Child(scroll.gameObject, "Grid").AddComponent<UIGrid>();
        scroll.itemSize = Vector2.one;
        scroll.prefub = Prefab("ChatMessage", typeof(ChatMessageInformer));
        // The row's send-troops button, whose widget the popup is placed against.
        if (!scroll.prefub.GetComponentInChildren<OnClickSendTroops>(true)) Child(scroll.prefub, "SendTroopsBtn").AddComponent<UIWidget>().gameObject.AddComponent<OnClickSendTroops>();
        Wire(scroll);
        return scroll;
    }

    // A blank placeholder prefab (an asset, not in the scene) with the components the code looks up on its copies.
    static GameObject Prefab(string name, params Type[] components)
    {
        var g = Resources.Load<GameObject>("Prefabs/" + name);
        foreach (var t in components) if (!g.GetComponent(t)) Wire(g.AddComponent(t));
        return g;
    }

    // A prefab's references, wired in the prefab: a GameObject field to a blank child named after it, a component
    // field to a component of its type on the same object, added if missing; a field of the component's own kind refers to
    // another object: that kind on a child named after the field (a still effect for an effect of any kind).
    static void Wire(Component c)
    {
        foreach (var f in Serialized(Filled(c)))
        {
            if (f.FieldType == typeof(GameObject) && !(GameObject)f.GetValue(c)) f.SetValue(c, Child(c.gameObject, f.Name));
            if (!typeof(Component).IsAssignableFrom(f.FieldType) || (Component)f.GetValue(c)) continue;
            var other = c.gameObject.GetComponent(f.FieldType);
            if (other == c) other = Child(c.gameObject, f.Name).AddComponent(f.FieldType == typeof(BaseVFX) ? typeof(StillEffect) : f.FieldType);
            if (!other && f.FieldType.IsAbstract) continue;
            f.SetValue(c, other ?? c.gameObject.AddComponent(f.FieldType));
            if (!other) Wire((Component)f.GetValue(c));
        }
    }

    // A prefab for each concrete kind of the given component, carrying it.
    static GameObject[] Each(Type kind) =>
        kind.Assembly.GetTypes().Where(t => t.IsSubclassOf(kind) && !t.IsAbstract).Select(t => Prefab(kind.Name + "/" + t.FullName, t)).ToArray();

    // The components a building's view prefab carries for its building class.
    static Type[] View(Type building) => building == typeof(TownhallBuilding) ? new[] { typeof(TownhallInformer), typeof(AnimationEventInformer), typeof(Animator) }
        : building == BuildingType.ArmyCamp.BuildingClass ? new[] { typeof(ru.albevex.orbix.world.effects.NonBaseFX.ArmyCampFire), typeof(ru.albevex.orbix.world.effects.NonBaseFX.ArmyCampCounter), typeof(ru.albevex.orbix.world.effects.NonBaseFX.ArmyCampUnits) }
        : typeof(DefenseBuilding).IsAssignableFrom(building) ? new[] { typeof(AnimationEventInformer), typeof(Animator), typeof(UnitControllerrInformer) } : new Type[0];

    static UniquePrefab[] Unique(string kind, IEnumerable<int> ids, params Type[] components) =>
        ids.Select(id => new UniquePrefab { uniqueId = id, prefab = Prefab(kind + id, components) }).ToArray();

    // Unity's deserializer leaves no serialized array, list or string null: empty ones stand for what the inspector left empty.
    static T Filled<T>(T c) where T : Component
    {
        foreach (var f in Serialized(c))
        {
            if (f.GetValue(c) != null) continue;
            if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
            else if (f.FieldType == typeof(string)) f.SetValue(c, "");
            else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(f.FieldType));
        }
        return c;
    }

    static IEnumerable<FieldInfo> Serialized(Component c)
    {
        for (var t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component) && t != null; t = t.BaseType)
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly) yield return f;
    }

    static readonly List<GameObject> roots = new List<GameObject>();

    // Scene objects are made inactive and switched on together once their fields are set, as a loaded scene wakes.
    static GameObject Root(string name) { var g = new GameObject(name); g.SetActive(false); roots.Add(g); return g; }
    static GameObject Child(GameObject parent, string name) { var g = new GameObject(name); g.transform.SetParent(parent.transform, false); return g; }
    static void Activate()
    {
        foreach (var g in roots) foreach (var c in g.GetComponentsInChildren<Component>(true)) Filled(c);
        foreach (var g in roots) g.SetActive(true);
        roots.Clear();
    }
}

// The dialog window's view as far as a console shows it: prints the dialog when the game opens it.
public class DialogView : MonoBehaviour
{
    void OnEnable()
    {
        var dialog = RootModel.instance.rootContext.DialogWindow;
        Debug.Log("[host] dialog: " + dialog.Title + ": " + dialog.Description);
    }
}

// An effect of a placeholder prefab: plays until its object goes.
public class StillEffect : BaseVFX
{
    public override void Play() { IsPlaying = true; }
}
