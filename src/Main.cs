/*
 * Composition root that creates the dependency container, registers every game service and model
 * in it, and then starts input handling. The constructor runs SetupContainer before StartGame,
 * because StartGame resolves services from the container that the first step fills. Two
 * registrations, the purchase check and the main connection, choose their class from
 * Settings.IS_EDIT_MODE as it stands when Main is constructed, so that static flag must be set
 * beforehand; GameContext assigns it just before calling base.Awake. StartGame links the platform
 * object with the input manager by passing the manager to the platform and registering the
 * controller it returns.
 */
using UnityEngine;
using IoC;

public class Main : IContextRoot
{
   
    /// <summary>
    /// Order matters: StartGame calls container.Build, which would hit a null container if
    /// SetupContainer had not run first.
    /// </summary>
    public Main()
    {
       
        SetupContainer();

		StartGame();       
    }

  

    /// <summary>
    /// Set once in SetupContainer; outside code reads it through IContextRoot but cannot replace
    /// it.
    /// </summary>
    public IContainer container {get; private set;}

    /// <summary>
    /// Registers each interface with the class returned for it; AsSingle with a type argument names
    /// that class, and AsSingle without one registers the type itself. Adding a service means
    /// adding one more Bind line here.
    /// </summary>
    void SetupContainer()
    {
        container = new UnityContainer();        
        
        container.Bind<IPvpResourceManager>().AsSingle<PvpResourceManager>();

        container.Bind<ITagManager>().AsSingle<TagManager>();
			container.Bind<IPreloaderManager>().AsSingle<PreloaderManager>();

         container.Bind<ru.albevex.orbix.world.managers.IPvpBotManager>().AsSingle<ru.albevex.orbix.world.managers.PvpBotManager>();

        container.Bind<ru.albevex.orbix.network.Soket.IPvpConnection>().AsSingle<ru.albevex.orbix.network.Soket.PvpConnection>();

        // The test logger bound here is EmptyTestLogger in both modes, so every ITestLogger
        // consumer gets that class.
        container.Bind<Albevex.Common.ITestLogger>().AsSingle<Albevex.Common.EmptyTestLogger>();

        container.Bind<ru.albevex.orbix.attack.IManaGeneratorManager>().AsSingle<ru.albevex.orbix.attack.ManaGeneratorManager>();
       
        container.Bind<ru.albevex.orbix.attack.IAttackTerrainManager>().AsSingle<ru.albevex.orbix.attack.AttackTerrainManager>();

        container.Bind<ru.albevex.orbix.world.managers.IPvpStreamManager>().AsSingle<ru.albevex.orbix.world.managers.PvpStreamManager>();

        // Edit mode swaps in EditModCheckBuyManager for ICheckBuyManager, otherwise
        // CheckBuyManager is used; both branches bind the same interface, so exactly one class is
        // registered.
        if (ru.albevex.orbix.settings.Settings.IS_EDIT_MODE)
        {
			container.Bind<ru.albevex.orbix.world.managers.ICheckBuyManager>().AsSingle<ru.albevex.orbix.world.managers.EditModCheckBuyManager>();
        }else
        {
			container.Bind<ru.albevex.orbix.world.managers.ICheckBuyManager>().AsSingle<ru.albevex.orbix.world.managers.CheckBuyManager>();
        }

        container.Bind<ru.albevex.orbix.world.managers.ICooldownManager>().AsSingle<ru.albevex.orbix.world.managers.CooldownManager>();

        container.Bind<ru.albevex.orbix.world.managers.IFreeCooldownManager>().AsSingle<ru.albevex.orbix.world.managers.FreeCooldownManager>();

        container.Bind<ru.albevex.orbix.gui.IMenuBuilder>().AsSingle<ru.albevex.orbix.gui.MenuBuilder>();

        container.Bind<ru.albevex.orbix.network.transport.Common.IErrorLogger>().AsSingle<ru.albevex.orbix.network.transport.Common.ErrorLogger>();

        container.Bind<ru.albevex.orbix.attack.IBattleStats>().AsSingle<ru.albevex.orbix.attack.BattleStats>();

        container.Bind<ru.albevex.orbix.world.managers.IUserProfileManager>().AsSingle<ru.albevex.orbix.world.managers.UserProfileManager>();
        container.Bind<ru.albevex.orbix.world.managers.IEnemyProfileManager>().AsSingle<ru.albevex.orbix.world.managers.EnemyProfileManager>();


        container.Bind<IMonoBehaviourFactory>().AsSingle<MonoBehaviourFactory>();

        container.Bind<ru.albevex.orbix.input.manager.IInputManager>().AsSingle<ru.albevex.orbix.input.manager.InputManager>();


        container.Bind<ru.albevex.orbix.network.controllers.IPingController>().AsSingle<ru.albevex.orbix.network.controllers.PingController>();

        container.Bind<ru.albevex.orbix.settings.IGameSettingsManager>().AsSingle<ru.albevex.orbix.settings.GameSettingsManager>();

        // Same edit-mode switch for the main connection: EditModeConnect in edit mode,
        // MainConnection otherwise.
        if (ru.albevex.orbix.settings.Settings.IS_EDIT_MODE)
        {
			container.Bind<ru.albevex.orbix.network.IConnection>().AsSingle<ru.albevex.orbix.network.EditModeConnect>();
        }else
        {
			container.Bind<ru.albevex.orbix.network.IConnection>().AsSingle<MainConnection>();
        }

        container.Bind<ru.albevex.orbix.world.managers.IGameManager>().AsSingle<ru.albevex.orbix.world.managers.GameManager>();

        container.Bind<ru.albevex.orbix.network.IClanConnection>().AsSingle<ru.albevex.orbix.network.ClanConnection>();

        container.Bind<ru.albevex.orbix.network.controllers.IClanLoginController>().AsSingle<ru.albevex.orbix.network.controllers.ClanLoginController>();

        container.Bind<ru.albevex.orbix.settings.ILocalDataManager>().AsSingle<ru.albevex.orbix.settings.LocalDataManager>();

        container.Bind<ISoundManager>().AsSingle<ru.albevex.orbix.settings.SoundManager>();

        container.Bind<ru.albevex.orbix.settings.IIngameNotificationsManager>().AsSingle<ru.albevex.orbix.settings.IngameNotificationsManager>();

        container.Bind<ru.albevex.orbix.settings.ILocalCooldownManager>().AsSingle<ru.albevex.orbix.settings.LocalCooldownManager>();

        container.Bind<ru.albevex.orbix.settings.ITopsDataManager>().AsSingle<ru.albevex.orbix.settings.TopsDataManager>();

        container.Bind<ru.albevex.orbix.socialNetworks.IFriendsTopDataManager>().AsSingle<ru.albevex.orbix.socialNetworks.FriendsTopDataManager>();

        container.Bind<INdataContextFactory>().AsSingle<NdataContextFactory>();

        container.Bind<ru.albevex.orbix.attack.IAttackManager>().AsSingle<ru.albevex.orbix.attack.AttackManager>();

        container.Bind<ru.albevex.orbix.attack.ITargetManager>().AsSingle<ru.albevex.orbix.attack.TargetManager>();

        container.Bind<IShopManager>().AsSingle<ShopManager>();

        container.Bind<IGameObjectPoolManager>().AsSingle<GameObjectPoolManager>();


        // These models are bound as their own concrete types with no interface, so consumers must
        // request PlayerModel, ClanModel, ChatModel or ConvertServerType directly.
        container.Bind<PlayerModel>().AsSingle();

        container.Bind<ClanModel>().AsSingle();

        container.Bind<ChatModel>().AsSingle();

        container.Bind<ConvertServerType>().AsSingle();

        container.Bind<ru.albevex.orbix.world.actions.IActionManager>().AsSingle<ru.albevex.orbix.world.actions.ActionManager>();

        container.Bind<ISpawnUnitManager>().AsSingle<SpawnUnitManager>();

        container.Bind<ru.albevex.orbix.attack.IAttackCacheManager>().AsSingle<ru.albevex.orbix.attack.AttackCacheManager>();

        container.Bind<ru.albevex.orbix.test.IReplayManager>().AsSingle<ru.albevex.orbix.test.ReplayManager>();

        // The platform binding is fixed to AndroidPlatform regardless of edit mode; StartGame
        // depends on it for the input controller, so a different platform needs a different class
        // here.
        container.Bind<ru.albevex.orbix.depend.IPlatformDependent>().AsSingle<ru.albevex.orbix.depend.AndroidPlatform>();

        container.Bind<ru.albevex.orbix.world.common.IGamePrefabManager>().AsSingle<ru.albevex.orbix.world.common.GamePrefabManager>();

        container.Bind<ru.albevex.orbix.world.common.IGameDataManager>().AsSingle<ru.albevex.orbix.world.common.GameDataManager>();


        container.Bind<ru.albevex.orbix.world.managers.IPlanetManager>().AsSingle<ru.albevex.orbix.world.managers.PlanetManager>();

        container.Bind<ru.albevex.orbix.world.model.IProfiles>().AsSingle<ru.albevex.orbix.world.model.Profiles>();

         container.Bind<ru.albevex.orbix.world.managers.IBuilderManager>().AsSingle<ru.albevex.orbix.world.managers.BuilderManager>();

        container.Bind<src.Interfaces.ISectorUIManager>().AsSingle<SectorUIManager>();


        container.Bind<ru.albevex.orbix.world.model.IBuildingFactory>().AsSingle<ru.albevex.orbix.world.model.BuildingFactory>();

        container.Bind<ru.albevex.orbix.world.model.IEffectFactory>().AsSingle<ru.albevex.orbix.world.model.EffectFactory>();

        container.Bind<ru.albevex.orbix.world.units.IBuffFactory>().AsSingle<ru.albevex.orbix.world.units.BuffFactory>();


        // Both state managers are registered as concrete classes, so they are requested by class
        // name rather than through an interface.
        container.Bind<ru.albevex.orbix.world.common.GameStateManager>().AsSingle();

        container.Bind<ru.albevex.orbix.world.common.BuildModeStateManager>().AsSingle();

		container.Bind<ru.albevex.orbix.world.BuildingHints.IHintsController>().AsSingle<ru.albevex.orbix.world.BuildingHints.HintsController>();


        container.Bind<ru.albevex.orbix.settings.IDefLogManager>().AsSingle<ru.albevex.orbix.settings.DefLogManage>();


        container.Bind<ru.albevex.orbix.world.managers.IEnvironmentManager>().AsSingle<ru.albevex.orbix.world.managers.EnvironmentManager>();


        container.Bind<ru.albevex.orbix.tutorial.ITutorialController>().AsSingle<ru.albevex.orbix.tutorial.TutorialController>();

        container.Bind<IAudioSourcePool>().AsSingle<AudioSourcePool>();

        container.Bind<IWebImageManager>().AsSingle<WebImageManager>();

        container.Bind<ru.albevex.orbix.world.managers.IFriendsManager>().AsSingle<ru.albevex.orbix.world.managers.FriendsManager>();

        container.Bind<ru.albevex.orbix.world.managers.IBattleDeckManager>().AsSingle<ru.albevex.orbix.world.managers.BattleDeckManager>();

        container.Bind<ru.albevex.orbix.world.managers.IShipsManager>().AsSingle<ru.albevex.orbix.world.managers.ShipsManager>();

        container.Bind<ru.albevex.orbix.world.managers.IDailyItemsManager>().AsSingle<ru.albevex.orbix.world.managers.DailyItemsManager>();

        container.Bind<IResourceHelper>().AsSingle<ru.albevex.orbix.world.utils.ResourceHelper>();

		container.Bind<ru.albevex.orbix.network.Soket.IPvpConnectionController>().AsSingle<ru.albevex.orbix.network.Soket.PvpConnectionController>();

	}


   /// <summary>
   /// Runs once, after all bindings exist: builds the platform object and the input manager, then
   /// asks the platform for an input controller made around that manager and adds it to the
   /// manager.
   /// </summary>
   void StartGame()
    {
       

        // Resolved from the IPlatformDependent binding, which here yields AndroidPlatform.
        ru.albevex.orbix.depend.IPlatformDependent depency = container.Build<ru.albevex.orbix.depend.IPlatformDependent>();

        ru.albevex.orbix.input.manager.IInputManager inputMngr = container.Build<ru.albevex.orbix.input.manager.IInputManager>();

         // The manager is passed into the platform's factory method, and the controller it returns
         // is then added to that same manager.
         inputMngr.addInputController(depency.GetInputManager(inputMngr));
    }
}
