/*
 * Drives the client's top-level game flow: logging in, loading the home, enemy, mission, visit or
 * PvP planet, and switching game state. Each server request follows the same pattern: show the
 * loader, send a message through MainConnection, and in the reply callback build the planet
 * through PlanetManager. Each planet load is wrapped between OnBeforePlanetLoaded and
 * OnAfterPlanetLoaded, and ChangeState then switches the game and menu state. Init must run before
 * anything else, because it creates the state holder and stores the loader and MonoBehaviour that
 * every later call uses. OnInject registers the error handlers and the lobby-delay table. A
 * per-second counter started at login gives an estimated server clock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using generated.com.albevex.clanserver.messages;
using generated.com.albevex.clanserver.messages.response;
using generated.com.albevex.orbix.messages.client;
using generated.com.albevex.orbix.messages.common;
using generated.com.albevex.orbix.messages.mission;
using generated.com.albevex.orbix.messages.pvp;
using generated.com.albevex.orbix.messages.server;
using generated.com.albevex.orbix.model;
using generated.com.albevex.payment.messages;
using IoC;
using MiniJSON;
using Albevex.Common;
using Albevex.Serialization;
using Assets.Common.Extensions;
using Assets.Loader;
using UnityEngine;
using ru.albevex.orbix.attack;
using ru.albevex.orbix.depend;
using ru.albevex.orbix.network;
using ru.albevex.orbix.network.Soket;
using ru.albevex.orbix.network.controllers;
using ru.albevex.orbix.network.transport.Common;
using ru.albevex.orbix.settings;
using ru.albevex.orbix.test;
using ru.albevex.orbix.tutorial;
using ru.albevex.orbix.unils.extensions;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.world.model.buildings;
using ru.albevex.orbix.world.common;

namespace ru.albevex.orbix.world.managers
{
    public class GameManager : IGameManager, IInitialize
    {
        private GameStateManager gameStateManager;
        private ILoaderService loader;
        private MonoBehaviour monoBehaviour;

        #region Cooldown

        /// <summary>
        /// Whole seconds counted by Tick since the last EnterAccount. Added to loginTime to
        /// estimate the current server time.
        /// </summary>
        private int elapsedTime;

        #endregion

        /// <summary>
        /// Server time taken from EnterAccount. It is the base that GetCurrentTime adds elapsedTime
        /// to.
        /// </summary>
        private int loginTime;
        /// <summary>
        /// The time value at which Tick last fired. UpdateOfTime compares against it to fire at
        /// most one Tick per second.
        /// </summary>
        private float lastTickTime;
        private const int MaxNumRetries = 100;
        private decimal numRetries;
        /// <summary>
        /// Id of the battle from the latest PvP, mission or revenge start reply. GetBattleId
        /// exposes it.
        /// </summary>
        private long battleId;
        /// <summary>
        /// Set by LoadHome and cleared by Reconnect. OnEnterAccount reads it to decide whether to
        /// open the attack menu after the home planet loads.
        /// </summary>
        private bool loadHome;
        /// <summary>
        /// StartPvP assigns both of these cooldown fields the same fallback-to-PvE cooldown.
        /// CreatePlanetPvP removes it through this field, and CancelSearchEnemy removes it through
        /// startBattlePvECooldown.
        /// </summary>
        private ICooldownItem cooldownStopEnemySelection;
        private ICooldownItem startBattlePvECooldown;
        /// <summary>
        /// Maps town hall level to the lobby wait before the PvE fallback starts. OnInject seeds
        /// levels 0 to 19 with 20, and LevelToLobbyDelay messages overwrite or add entries.
        /// </summary>
        private readonly Dictionary<int, int> levelToLobbyDelay = new Dictionary<int, int>();

        [Inject]
        public ITestLogger TestLogger { protected get; set; }

        [Inject]
        public ISpawnUnitManager SpawnUnitManager { protected get; set; }

        #region Properties

        [Inject]
        public IConnection MainConnection { private get; set; }

        [Inject]
        public IClanConnection ClanConnection { private get; set; }

        [Inject]
        public IPingController PingController { private get; set; }

        [Inject]
        public IGamePrefabManager PrefabManager { private get; set; }

        [Inject]
        public IGameDataManager DataManager { private get; set; }

        [Inject]
        public IPlanetManager PlanetManager { private get; set; }
        
        [Inject]
        public ICooldownManager CooldownManager { private get; set; }

        [Inject]
        public ClanModel ClanModel { protected get; set; }

        [Inject]
        public ILocalCooldownManager LocalCooldownManager { protected get; set; }

        [Inject]
        public IGameObjectPoolManager GameObjectPoolManager { protected get; set; }
        
        [Inject]
        public IErrorLogger ErrorLogger { protected get; set; }
        
        [Inject]
        public IAttackManager AttackManager { private get; set; }
        [Inject]
        public IDefLogManager DefLogManage { private get; set; }

        [Inject]
        public IReplayManager ReplayManager { private get; set; }
        
        
        [Inject]
        public ITopsDataManager TopsDataManager { private get; set; }
        
        [Inject]
        public IPlatformDependent PlatformDependent { private get; set; }

        [Inject]
        public IEnemyProfileManager EnemyProfileManager { private get; set; }

        private MainMenuController mmController { get { return MainMenuController.Instance; } }

        [Inject]
        public IUserProfileManager UserProfileManager { protected get; set; }

        protected RootContext rootContext { get { return RootModel.instance.rootContext; } }

        [Inject]
        public IProfiles Profiles { protected get; set; }

        [Inject]
        public IBattleStats BattleStats { protected get; set; }

        [Inject]
        public IPvpStreamManager PvpStreamManager { protected get; set; }

        [Inject]
        public IAttackTerrainManager AttackTerrainManager { protected get; set; }

        [Inject]
        public IPvpConnection PvpConnection { protected get; set; }
        
        [Inject]
        public ConvertServerType ConvertServerType { private get; set; }

        [Inject]
        public IPreloaderManager PreloaderManager { protected get; set; }

        [Inject]
        public IPvpBotManager PvpBotManager { protected get; set; }

        [Inject]
        public ITutorialController TutorialController { protected get; set; }

        [Inject]
        public IPvpConnectionController PvpConnectionController { protected get; set; }

        [Inject]
        public IManaGeneratorManager ManaGeneratorManager { protected get; set; }

        /// <summary>
        /// Invoked by ChangeState after the new state is stored, so a listener that calls
        /// GetCurrentState sees the new value.
        /// </summary>
        public Action<GameState> OnGameStateChanged { get; set; }

        public Action OnAfterPlanetLoaded { get; set; }

        public Action OnBeforePlanetLoaded { get; set; }

        public GameModeEnum CurrentGameMode { get; private set; }

        /// <summary>
        /// Grows by Time.fixedDeltaTime on every UpdateOfTime call, whatever time value is passed.
        /// It therefore counts calls times the fixed step, not wall time.
        /// </summary>
        public float CurrentTime { get; protected set; }

        public int MissionId { get; private set; }
        public bool LoadingInBattle { get; private set; }

        public BattleType PvpType { get; private set; }

        /// <summary>
        /// Number of renames the player can make without paying. It is set from EnterAccount,
        /// decremented by a successful rename and incremented by a confirmed purchase.
        /// </summary>
        public int RenameAct { get; private set; }

        #endregion

        /// <summary>
        /// Must run before any request or state query. It creates the GameStateManager, starts the
        /// loader and keeps the MonoBehaviour whose transform parent becomes the parent of every
        /// planet created later. It also wires MainConnection errors to Reconnect, so any
        /// connection error rebuilds the session.
        /// </summary>
        public void Init(ILoaderService loaderService, MonoBehaviour monoBehaviour, GameModeEnum gameMode)
        {
            CurrentGameMode = gameMode;
            gameStateManager = new GameStateManager();
            this.loader = loaderService;
            this.loader.StartLoading();
            this.monoBehaviour = monoBehaviour;

            elapsedTime = 0;
            MainConnection.OnError += Reconnect;
            MainConnection.OnLoginError += OnLoginError;
        }

        #region Private method

        private void OnLoginError()
        {
            numRetries++;
            if (numRetries <= MaxNumRetries)
            {
                numRetries = 0;
            }            
        }

        public long GetBattleId()
        {
            return battleId;
        }

        /// <summary>
        /// Starts a battle against a player chosen by string id. The flags are set first so
        /// AttackManager knows this battle was chosen by id rather than as a mission or a regular
        /// PvP.
        /// </summary>
        public void RequestBattlePVPById(string stringId)
        {
            AttackManager.IsMissions = false;
            AttackManager.IsPVP = false;
            AttackManager.IsPVPById = true;
            loader.StartLoading(delegate
            {
                MainConnection.SendMessage(new RequestBattlePVPById()
                {
                    stringId = stringId
                }, delegate(BasicCommand cmd)
                {
                    // The shared handler builds the enemy planet and sets AttackState to Battle.
                    // The lines below then overwrite it with VisitBattle and set the cups result
                    // again for this mode.
                    OnResponseBattlePVP(cmd);

                    RequestBattlePVPResponse battleResponse = cmd as RequestBattlePVPResponse;
                    if (battleResponse != null && battleResponse.status == (int)CommonServerResponseStatus.STATUS_OK)
                    {
                        AttackManager.AttackState = AttackStateEnum.VisitBattle;
                        AttackManager.SetCupsResult(battleResponse.defeatCups, battleResponse.winCups);
                    }
                });
            });
        }

        /// <summary>
        /// Returns false without sending anything while a PvP or mission battle is already running.
        /// Otherwise it sends a PvE or PvP request, depending on Settings.PVE_MODE, and returns
        /// true before any reply arrives. Both replies go to OnResponseBattlePVP.
        /// </summary>
        public bool RequestBattlePVP()
        {
            AttackManager.IsPVPById = false;
            if (AttackManager.AttackState == AttackStateEnum.Battle || AttackManager.AttackState == AttackStateEnum.MissionBattle)
                return false;

            if (Settings.PVE_MODE)
            {
                loader.StartLoading(delegate
                {
                    MainConnection.SendMessage(new RequestBattlePVE(), OnResponseBattlePVP);
                });
            }
            else
            {
                loader.StartLoading(delegate
                {
                    MainConnection.SendMessage(new RequestBattlePVP(), OnResponseBattlePVP);
                });
            }
            return true;


        }

        /// <summary>
        /// Acts only on a RequestBattlePVPResponse with STATUS_OK, so any other reply leaves the
        /// loader running here. Error codes 34, 44 and 45 for this type are handled by the handlers
        /// registered in SubscribeToError.
        /// </summary>
        private void OnResponseBattlePVP(BasicCommand cmd)
        {
            RequestBattlePVPResponse battleResponse = cmd as RequestBattlePVPResponse;
            if (battleResponse != null && battleResponse.status == (int)CommonServerResponseStatus.STATUS_OK)
            {
                // Set before ChangeState(GameState.Attack). ChangeState resets AttackState only
                // for states other than Attack, so this value survives.
                AttackManager.AttackState = AttackStateEnum.Battle;
                OnBeforePlanetLoaded.TryCall();
                AttackManager.SetCupsResult(battleResponse.defeatCups, battleResponse.winCups);
                battleId = battleResponse.battleId;
                // The attacker's own planet, which the battle's mana reads as a PvP battle's creation sets it.
                PvpConnectionController.PlayerPlanet = battleResponse.profile.planet;
                var profile = battleResponse.enemyProfile;
                PlanetManager.Initialize<EnemyPlanet>(profile, monoBehaviour.transform.parent);
                // The loader stops only after the enemy planet exists. The game and menu then
                // switch to Attack, and AttackManager.InitBattle runs last, after the after-load
                // hook.
                loader.StopLoading();
                ChangeState(GameState.Attack);
                mmController.ChangeState(MainMenuState.Attack);
                OnAfterPlanetLoaded.TryCall();
                AttackManager.InitBattle();
            }
        }

        /// <summary>
        /// AttackState is set to MissionBattle inside the loader callback, before the reply
        /// arrives. From then on, RequestBattlePVP refuses to start a PvP battle.
        /// </summary>
        public void RequestStartMission(int missionid)
        {
            loader.StartLoading(delegate
            {
                AttackManager.AttackState = AttackStateEnum.MissionBattle;
                MainConnection.SendMessage(new StartMission {missionId = missionid}, OnResponseStartMission);
            });
        }

        private void OnResponseStartMission(BasicCommand cmd)
        {
            StartMissionResponse battleResponse = cmd as StartMissionResponse;
            if (battleResponse != null && battleResponse.status == (int)CommonServerResponseStatus.STATUS_OK)
            {
                OnBeforePlanetLoaded.TryCall();
                // A mission gives no cups, so both results are zero.
                AttackManager.SetCupsResult(0, 0);
                battleId = (int)battleResponse.battleId;
                // The mission structure is converted into a profile. Its profileId is kept as
                // MissionId, and that profile seeds the MissionPlanet.
                var profile = ConvertServerType.ConvertMissionStructure(battleResponse.mission);
                MissionId = profile.profileId;
                PlanetManager.Initialize<MissionPlanet>(profile, monoBehaviour.transform.parent);
                loader.StopLoading();
                ChangeState(GameState.Attack);
                mmController.ChangeState(MainMenuState.Attack);
                OnAfterPlanetLoaded.TryCall();
                AttackManager.InitBattle();
                // The boss is loaded only after InitBattle, on the planet that Initialize made
                // current, and its id is then stored on AttackManager.
                Profiles.CurrentPlanet.LoadBoss(battleResponse.mission.bossId);
                AttackManager.BossId = battleResponse.mission.bossId;
            }
        }

        #endregion

        #region Visit planet
        /// <summary>
        /// Loads another player's planet in read-only visit mode. The reply is handled by
        /// OnResponseVisitPlanet.
        /// </summary>
        public void VisitPlanet(string id)
        {
            loader.StartLoading(delegate
            {
                MainConnection.SendMessage(new GetUserProfile() { userProfileId = id }, OnResponseVisitPlanet);
            });
        }

        public void PlayReplay(long battleId)
        {
            loader.StartLoading(delegate
            {
                MainConnection.SendMessage(new RequestBattleInfo() { battleId = battleId }, delegate (BasicCommand cmd)
                {
                    loader.StopLoading();
                });
            });
        }

        /// <summary>
        /// Only the reply type is checked, with no status field. Any other reply type leaves the
        /// loader running.
        /// </summary>
        private void OnResponseVisitPlanet(BasicCommand cmd)
        {
            var visitPlanetResp = cmd as GetUserProfileSuccessed;
            if (visitPlanetResp != null)
            {
                OnBeforePlanetLoaded.TryCall();
                UserProfileStructure userProfile = visitPlanetResp.userProfileStructure;

                PlanetManager.Initialize<VisitPlanet>(userProfile, monoBehaviour.transform.parent);
                loader.StopLoading();

                ChangeState(GameState.Visit);
                // Unlike an attack, a visit returns the menu to its root instead of switching it
                // to an attack menu.
                mmController.BackToRoot();

                // Relies on Profiles.CurrentPlanet being the VisitPlanet just created. Otherwise
                // the as-cast gives null and the call throws.
                List<FriendBoostItem> friendBoostItems = ConvertServerType.GetFriendBoostItems(visitPlanetResp.needHelpAvailable);
                (Profiles.CurrentPlanet as VisitPlanet).InitFriendHelpTooltips(friendBoostItems, visitPlanetResp.myHelpEnergy);

                OnAfterPlanetLoaded.TryCall();
            }
        }
        #endregion

        /// <summary>
        /// Order matters. Leaving Attack clears AttackState, then every pooled object is unspawned,
        /// then the state is stored, and only then are listeners notified.
        /// </summary>
        public void ChangeState(GameState newState)
        {
            if (newState != GameState.Attack) AttackManager.AttackState = AttackStateEnum.None;

            GameObjectPoolManager.UnspawnAll();

            gameStateManager.SetState(newState);
            OnGameStateChanged.TryCall(newState);
        }

        #region Network

        /// <summary>
        /// Both session keys are cleared before MainConnection.Initialize, so the login starts a
        /// fresh session. The clan connection is started later, in OnEnterAccount, only for clan
        /// members. The preloader moves to 60 here and to 80 when EnterAccount arrives.
        /// </summary>
        public void Connect()
        {
            PreloaderManager.SetProgress(60);
            OnBeforePlanetLoaded.TryCall();
            MainConnection.SetSessionKey(null);
            ClanConnection.SetSessionKey(null);
            MainConnection.Initialize(monoBehaviour, OnEnterAccount);
        }

        /// <summary>
        /// In edit mode nothing is sent: the cached planet is reloaded into the Building state.
        /// Otherwise, behind the loader, it logs in again and returns to Building with the menu at
        /// root. Clearing loadHome means the attack menu is not opened after the login.
        /// </summary>
        public void Reconnect()
        {
            loadHome = false;

            if (Settings.IS_EDIT_MODE)
            {
                ChangeState(GameState.Building);
                rootContext.EditModeInfoWindow.LoadCachePlanet();
                mmController.BackToRoot();
            }
            else
            {
                loader.StartLoading(delegate
                {
                    Connect();
                    ChangeState(GameState.Building);
                    mmController.BackToRoot();
                });
            }
        }

        /// <summary>
        /// Same flow as Reconnect, but it first disconnects any PvP session and sets loadHome. That
        /// flag makes OnEnterAccount open the attack menu once the home planet is loaded.
        /// </summary>
        public void LoadHome()
        {
            PvpConnectionController.Disconnect();
            loadHome = true;

            if (Settings.IS_EDIT_MODE)
            {
                ChangeState(GameState.Building);
                rootContext.EditModeInfoWindow.LoadCachePlanet();
                mmController.BackToRoot();
            }
            else
            {
                loader.StartLoading(delegate
                {
                    Connect();
                    ChangeState(GameState.Building);
                    mmController.BackToRoot();
                });
            }
        }

        /// <summary>
        /// Login reply handler. It stores the login and auth key, restarts the server clock, builds
        /// the home planet, starts the clan connection, shows defence logs and clan awards, and
        /// then either resumes a running battle or finishes loading.
        /// </summary>
        private void OnEnterAccount(BasicCommand cmd)
        {
            PreloaderManager.SetProgress(80);
            // A direct cast, so a reply of any other type throws InvalidCastException instead of
            // being ignored.
            generated.com.albevex.orbix.messages.server.EnterAccount enterAccount = (generated.com.albevex.orbix.messages.server.EnterAccount)cmd;
            PlatformDependent.SetLogin(enterAccount.userProfileStructure.profileId.ToString());
            PlatformDependent.SetAuthKey(enterAccount.authKey);
            // Restarts the server clock. With serverTime 5000, GetCurrentTime returns 5000 now and
            // 5003 after three Ticks.
            loginTime = enterAccount.serverTime;
            elapsedTime = 0;
            TopsDataManager.SetLeagueSeasonEndsInTime(enterAccount.endSeasonTime);
            if(Settings.IS_EDIT_MODE)
            {
                PlanetManager.Initialize<EditModUserPlanet>(enterAccount.userProfileStructure, monoBehaviour.transform.parent);

            }
            else
            {
                PlanetManager.Initialize<UserPlanet>(enterAccount.userProfileStructure, monoBehaviour.transform.parent);               
            }

            ClanModel.OnEnterAccountReceived(enterAccount);
            // The clan connection is opened only when the profile belongs to a clan, meaning
            // clanId is not zero. Its login reply is passed on to ClanModel.
            if (enterAccount.userProfileStructure.clanMember.clanId != 0)
                (ClanConnection as IConnection).Initialize(monoBehaviour, OnClanEnterAccount);


            // Defence logs are saved and the notification window is filled only when the login
            // carries at least one attack.
            if (enterAccount.attacks != null && enterAccount.attacks.Length > 0)
            {
                DefLogManage.SaveDefenceLogs(enterAccount.attacks);
                rootContext.AttackNotificationWindow.Init(enterAccount.attacks);
                mmController.LoadAttackNotification();
            }

            RenameAct = enterAccount.renameAct;
            generated.com.albevex.orbix.messages.structures.LoginAwardStructure[] awards = enterAccount.loginAwards;
            // The notification is skipped when awards or the first award's inner list is missing or
            // empty. Only the first award is read, and its
            // attach JSON must carry a "place" key that parses as a short, otherwise Parse or the
            // dictionary lookup throws.
            if (awards != null && awards.Length > 0 && awards[0].awards != null && awards[0].awards.Any())
            {
                Dictionary<string, object> attach =
                    Json.Deserialize(AlbevexHelper.CorrectJson(awards[0].attach)) as Dictionary<string, object>;

                mmController.LoadClanAwardNotification(awards[0].awards[0].count, short.Parse(attach["place"].ToString()));
            }

            // A battle is resumed only when the server reports the BATTLE state and a non-zero
            // battle id. PVPBattleReconnect then reloads it fully.
            LoadingInBattle = enterAccount.battleState == (short) BattleStateEnum.BATTLE && enterAccount.battleId != 0;

            if (LoadingInBattle)
            {
                PVPBattleReconnect(enterAccount.battleId, true);
            }
            
            else
            {
                List<IBuilding> bldList = Profiles.CurrentPlanet.GetBuildings<IBuilding>();

                // Outside a battle, the loader stops unless the profile has zero cups and exactly
                // two buildings. In that case the loader is left running here.
                if (enterAccount.userProfileStructure.cups != 0 || bldList.Count != 2)
                {
                    loader.StopLoading();
                }
            }

            OnAfterPlanetLoaded.TryCall();

            // Set only by LoadHome. When no tutorial is active, it opens the attack menu and hides
            // the chat switcher.
            if (loadHome && !TutorialController.IsActive)
            {
                mmController.ChangeState(MainMenuState.AttackMenu, true, false);
                mmController.ChatSwitcher.gameObject.SetActive(false);
            }
        }
        #endregion        

        /// <summary>
        /// These switch only the stored state. Unlike ChangeState, they do not reset AttackState,
        /// unspawn pooled objects or fire OnGameStateChanged.
        /// </summary>
        public void EnterClanWarsMap()
        {
            gameStateManager.SetState(GameState.ClanWarsMap);
        }

        public void ExitClanWarsMap()
        {
            gameStateManager.SetState(GameState.Building);
        }

        /// <summary>
        /// With renames left, it sends SetName. Status 0 uses up one rename and runs the callback.
        /// With none left, it starts a rename payment, and a confirmed purchase adds one rename and
        /// calls Rename again, which then takes the SetName branch. For example, RenameAct 0 goes
        /// to 1 after payment and back to 0 after the name is accepted. On a failed payment or
        /// rename, the callback is not run.
        /// </summary>
        public void Rename(string newName, Action callback)
        {
            if (RenameAct > 0)
            {
                MainConnection.SendMessage(new SetName { name = newName }, delegate (BasicCommand cmd)
                {
                    SetNameResponse response = (cmd as SetNameResponse);
                    if (response != null && response.status == 0)
                    {
                        RenameAct--;
                        callback.TryCall();
                    }
                });
            }
            else
            {
                PlatformDependent.Billing.Payment(ProductOrderType.rename.ToString(), delegate (VerifyPaymentResult cmd)
                {
                    if (cmd.result == (int)PaymentResultErrorEnum.BILLING_ERROR_OK && cmd.orderType == (int)OrderType.BUYING)
                    {
                        RenameAct++;
                        Rename(newName, callback);
                    }
                });                
            }
        }

        #region Revenge planet
        /// <summary>
        /// Attacks the player who attacked us. Nothing is sent unless AttackManager allows attack
        /// mode. Status 0 counts as success, and codes 42 to 45 are answered by the handlers in
        /// SubscribeToError.
        /// </summary>
        public void LoadRevengePlanet(int agressorId)
        {
            if (!AttackManager.CanLoadAttackMode()) return;

            AttackAgressorPlanetPVP AttackAgressorPlanetPVPReq = new AttackAgressorPlanetPVP { agressorProfileId = agressorId };
            loader.StartLoading(delegate
            {
                MainConnection.SendMessage(AttackAgressorPlanetPVPReq, delegate (BasicCommand cmd)
                {
                    AttackAgressorPlanetPVPResponse resp = cmd as AttackAgressorPlanetPVPResponse;
                    if (resp != null && resp.status == 0)
                    {
                        AttackManager.AttackState = AttackStateEnum.Battle;
                        OnBeforePlanetLoaded.TryCall();
                        AttackManager.SetCupsResult(resp.defeatCups, resp.winCups);
                        battleId = resp.battleId;
                        var profile = resp.enemyProfile;
                        PlanetManager.Initialize<EnemyPlanet>(profile, monoBehaviour.transform.parent);
                        // In this flow the attack UI is initialised and the menu returned to root
                        // before the state switch, and the loader is stopped last, after
                        // InitBattle.
                        rootContext.Attack.Init();
                        mmController.BackToRoot();
                        ChangeState(GameState.Attack);
                        mmController.ChangeState(MainMenuState.Attack);
                        OnAfterPlanetLoaded.TryCall();
                        AttackManager.InitBattle();
                        loader.StopLoading();
                    }
                });

            });
        }
        #endregion

        #region Getters

        /// <summary>
        /// Returns Building before Init has created the state holder, so it can be called early
        /// without a null check.
        /// </summary>
        public GameState GetCurrentState()
        {
            if (gameStateManager == null) return GameState.Building;

            return gameStateManager.GetState();
        }

        private void OnClanEnterAccount(BasicCommand cmd)
        {
            ClanModel.OnClanEnterAccountReceived(cmd);
        }

        /// <summary>
        /// Estimated server time: the login server time plus the whole seconds counted by Tick
        /// since then.
        /// </summary>
        public int GetCurrentTime()
        {
            return loginTime + elapsedTime;
        }

        public int GetLoginTime()
        {
            return loginTime;
        }

        /// <summary>
        /// Replays the frames missed since stopTime by calling UpdateOfTime once per fixed step.
        /// For example, 3 seconds away with a 0.02 step gives 150 calls, spanning times from
        /// Time.time to Time.time plus 2.98. This adds about 3 to CurrentTime and fires a Tick
        /// about once per simulated second. Because lastTickTime can move past Time.time, the next
        /// real Tick waits until the clock catches up. A stopTime in the future gives a negative
        /// count, and the loop does nothing.
        /// </summary>
        public void Sync(DateTime stopTime)
        {
            var dt = (float)(DateTime.Now - stopTime).TotalSeconds;
            var fixedDt = Time.fixedDeltaTime;
            var countCalcCycle = Mathf.FloorToInt(dt / fixedDt);
            for (var i = 0; i < countCalcCycle; i++)
            {
                var time = Time.time + i * Time.fixedDeltaTime;
                UpdateOfTime(time);
            }
        }

        #endregion

        #region Updater
        public void Update()
        {
            UpdateOfTime(Time.time);
        }

        /// <summary>
        /// Fires Tick at most once per call, and only when at least one time unit has passed since
        /// the last Tick. A long gap between calls therefore still adds a single second to
        /// elapsedTime.
        /// </summary>
        public void UpdateOfTime(float time)
        {
            CurrentTime += Time.fixedDeltaTime;

            if ((time - lastTickTime) >= 1.0f)
            {
                Tick();
                lastTickTime = time;
            }
        }

        void Tick()
        {
            elapsedTime++;
        }
        #endregion

        /// <summary>
        /// Runs after injection. It registers every error handler, listens for lobby-delay updates
        /// and seeds the default delay of 20 for town hall levels 0 to 19.
        /// </summary>
        public void OnInject()
        {
            SubscribeToError();
            MainConnection.AddListener(typeof(LevelToLobbyDelay), OnLevelToLobbyDelay);
            for (int i = 0; i < 20; i++)
                levelToLobbyDelay[i] = 20;
        }

        /// <summary>
        /// Each entry overwrites the delay for its level or adds a new level. For example, level 5
        /// with delay 30 replaces the default 20, and level 25 becomes a new key.
        /// </summary>
        public void OnLevelToLobbyDelay(BasicCommand cmd)
        {
            LevelToLobbyDelay response = cmd as LevelToLobbyDelay;
            if (response == null) return;
            foreach(LevelToLobbyDelayStructure values in response.values)
            {
                levelToLobbyDelay[values.level] = values.delay;
            }
        }

        /// <summary>
        /// The callback runs only when the reply is a GetMissionsResponse. Any other reply is
        /// dropped without notice.
        /// </summary>
        public void GetMissions(Action<GetMissionsResponse> callBack)
        {
            MainConnection.SendMessage(new GetMissions(), delegate (BasicCommand cmd) {
                var resp = cmd as GetMissionsResponse;
                if (resp != null)
                {
                    callBack.TryCall(resp);
                }
            });
        }



        /// <summary>
        /// Registers the reactions to server errors, keyed by response type and status code. Errors
        /// that need a new session show the loader and a message whose action is Reconnect.
        /// Recoverable ones stop the loader and show a message with no action.
        /// </summary>
        private void SubscribeToError()
        {
            MainConnection.AddListener(typeof(SystemMessage), delegate (BasicCommand command)
            {
                var response = command as SystemMessage;
                if (response != null)
                    mmController.ShowError(response.msg, null, "Attention");
            });

            // No opponent was found. It stops the loader, shows the message and fires the
            // after-load hook even though no planet was loaded, so listeners are released.
            ErrorLogger.SubscribeToError(typeof(RequestBattlePVPResponse), 34, delegate
            {
                loader.StopLoading(delegate
                {
                    mmController.ShowError("NoFindEnemy", null, "Error");
                });
                OnAfterPlanetLoaded.TryCall();
            });

            #region Login error response
            ErrorLogger.SubscribeToError(typeof(LoginError), 8, delegate
                {
                    loader.StartLoading(delegate
                        {
                            mmController.ShowError("LoginError8", Reconnect, "Error");
                        });
                });

            ErrorLogger.SubscribeToError(typeof(LoginError), 7, delegate
                {
                    loader.StartLoading(delegate
                        {
                            mmController.ShowError("LoginError8", Reconnect, "Error");
                        });
                });
            // This login error offers no Reconnect. Its action opens the platform store page
            // returned by PlatformDependent.
            ErrorLogger.SubscribeToError(typeof(LoginError), 6, delegate
                {
                    loader.StartLoading(delegate
                        {
                            mmController.ShowError("LoginError6", delegate
                                {
                                    Application.OpenURL(PlatformDependent.GetStoreURL());
                                }, string.Empty, 0, "Update", false);
                        });
                });
            ErrorLogger.SubscribeToError(typeof(LoginError), 5, delegate
                {
                    loader.StartLoading(delegate
                        {
                            mmController.ShowError("LoginError5", Reconnect, "Error");
                        });
                });
            ErrorLogger.SubscribeToError(typeof(LoginError), 4, delegate
                {
                    loader.StartLoading(delegate
                        {
                            mmController.ShowError("LoginError4", Reconnect, "Error");
                        });
                });
            ErrorLogger.SubscribeToError(typeof(LoginError), 3, delegate
                {
                    loader.StartLoading(delegate
                        {
                            mmController.ShowError("LoginError3", Reconnect, "Error");
                        });
                }
                );
            ErrorLogger.SubscribeToError(typeof(LoginError), 1, delegate
                {
                    loader.StartLoading(delegate
                        {
                            mmController.ShowError("LoginError1", Reconnect, "Error");
                        });
                }
                );
            ErrorLogger.SubscribeToError(typeof(LoginError), 0, delegate
                {

                    loader.StartLoading(delegate
                        {

                            mmController.ShowError("LoginError0", Reconnect, "Attention");

                        });
                }
                );
            ErrorLogger.SubscribeToError(typeof(LoginError), -1, delegate
                {
                    loader.StartLoading(delegate
                        {
                            mmController.ShowError("LoginError-1", Reconnect, "Error");

                        });
                }
                );
            #endregion

            #region LoginErrorResponse
            ErrorLogger.SubscribeToError(typeof(LoginErrorResponse), 1, delegate
                {
                    loader.StartLoading(delegate
                    {
                        mmController.ShowError("LoginResponceError1", Reconnect, "Error");
                    });
                }
            );
            ErrorLogger.SubscribeToError(typeof(LoginErrorResponse), 2, delegate
            {
                loader.StartLoading(delegate
                {
                    mmController.ShowError("LoginResponceError2", Reconnect, "Error");
                });
            }
            );
            ErrorLogger.SubscribeToError(typeof(LoginErrorResponse), 11, delegate
            {
                loader.StartLoading(delegate
                {
                    mmController.ShowError("LoginResponceError11", Reconnect, "Error");
                });
            }
            );
            ErrorLogger.SubscribeToError(typeof(LoginErrorResponse), 12, delegate
            {
                loader.StartLoading(delegate
                {
                    mmController.ShowError("LoginResponceError12", Reconnect, "Error");
                });
            }
            );
            ErrorLogger.SubscribeToError(typeof(LoginErrorResponse), 14, delegate
            {
                loader.StartLoading(delegate
                {
                    mmController.ShowError("LoginResponceError14", Reconnect, "Error");
                });
            }
            );
            ErrorLogger.SubscribeToError(typeof(LoginErrorResponse), 15, delegate
            {
                loader.StartLoading(delegate
                {
                    mmController.ShowError("LoginResponceError15", Reconnect, "Error");
                });
            }
            );
            ErrorLogger.SubscribeToError(typeof(LoginErrorResponse), 16, delegate
            {
                loader.StartLoading(delegate
                {
                    mmController.ShowError("LoginResponceError16", Reconnect, "Error");
                });
            }
            );
            ErrorLogger.SubscribeToError(typeof(LoginErrorResponse), 17, delegate
            {
                loader.StartLoading(delegate
                {
                    mmController.ShowError("LoginResponceError17", Reconnect, "Error");
                });
            }
            );
            ErrorLogger.SubscribeToError(typeof(LoginErrorResponse), 18, delegate
            {
                loader.StartLoading(delegate
                {
                    mmController.ShowError("LoginResponceError18", Reconnect, "Error");
                });
            }
            );
            ErrorLogger.SubscribeToError(typeof(LoginErrorResponse), 102, delegate
            {
                loader.StartLoading(delegate
                {
                    mmController.ShowError("LoginResponceError102", Reconnect, "Error");
                });
            }
            );
            ErrorLogger.SubscribeToError(typeof(LoginErrorResponse), 104, delegate
            {
                loader.StartLoading(delegate
                {
                    mmController.ShowError("LoginResponceError104", Reconnect, "Error");
                });
            }
            );
            ErrorLogger.SubscribeToError(typeof(LoginErrorResponse), 105, delegate
            {
                loader.StartLoading(delegate
                {
                    mmController.ShowError("LoginResponceError105", Reconnect, "Error");
                });
            }
            );
            ErrorLogger.SubscribeToError(typeof(LoginErrorResponse), 106, delegate
            {
                loader.StartLoading(delegate
                {
                    mmController.ShowError("LoginResponceError106", Reconnect, "Error");
                });
            }
            );
            ErrorLogger.SubscribeToError(typeof(LoginErrorResponse), 109, delegate
            {
                loader.StartLoading(delegate
                {
                    mmController.ShowError("LoginResponceError109", Reconnect, "Error");
                });
            }
            );
            #endregion

            #region ClanSummaryResponse
            // Clan summary code 109 only informs the player: the loader is stopped and nothing
            // reconnects.
            ErrorLogger.SubscribeToError(typeof(ClanSummaryResponse), 109, delegate
            {
                loader.StopLoading(delegate
                {
                    mmController.ShowError("ClanSummaryResponse109", null, "Attention");
                });
            }
            );
            #endregion

            // The chosen enemy is online or already in a battle. The player must reconnect to go
            // on, so the loader stays up behind the message.
            ErrorLogger.SubscribeToError(typeof(RequestBattlePVPResponse), 44, delegate
            {
                loader.StartLoading(delegate
                {
                    mmController.ShowError("EnemyIsOnline", Reconnect, "Attention");
                });
            }
            );
            ErrorLogger.SubscribeToError(typeof(RequestBattlePVPResponse), 45, delegate
            {
                loader.StartLoading(delegate
                {
                    mmController.ShowError("EnemyInBattle", Reconnect, "Attention");
                });
            }
            );

            // The revenge attack is refused for codes 42 to 45. The loader is stopped and the
            // player stays where they were, with a message and no further action.
            ErrorLogger.SubscribeToError(typeof(AttackAgressorPlanetPVPResponse), 42, delegate
            {
                loader.StopLoading(delegate
                {
                    mmController.ShowError("RevengeUnablePlanetShieldMessage", null, "Attention");
                });
            }
            );

            ErrorLogger.SubscribeToError(typeof(AttackAgressorPlanetPVPResponse), 43, delegate
            {
                loader.StopLoading(delegate
                {
                    mmController.ShowError("RevengeUnableAlreadyAttackedMessage", null, "Attention");
                });
            }
            );

            ErrorLogger.SubscribeToError(typeof(AttackAgressorPlanetPVPResponse), 44, delegate
            {
                loader.StopLoading(delegate
                {
                    mmController.ShowError("RevengeUnableOwnerOnlineMessage", null, "Attention");
                });
            }
            );

            ErrorLogger.SubscribeToError(typeof(AttackAgressorPlanetPVPResponse), 45, delegate
            {
                loader.StopLoading(delegate
                {
                    mmController.ShowError("RevengeUnableOwnerBattleMessage", null, "Attention");
                });
            }
            );

            #region http error response
            // Handlers for transport-level response codes. Most show one shared template and pass
            // it the number given as the last argument. Code 400 shows its own message with no
            // Reconnect.
            ErrorLogger.SubscribeToErrorResponse(401, delegate
            {
                loader.StartLoading(delegate
                {
                    mmController.ShowError("Wormix_Http_Error_Template", Reconnect, "Attention", 401);
                });
            }
            );
            ErrorLogger.SubscribeToErrorResponse(400, delegate
            {
                loader.StartLoading(delegate
                {
                    mmController.ShowError("BadRequest400", null, "Error");
                });
            }
            );
            ErrorLogger.SubscribeToErrorResponse(402, delegate
            {
                loader.StartLoading(delegate
                {
                    mmController.ShowError("Wormix_Http_Error_Template", Reconnect, "Attention", 502);
                });
            }
            );

            ErrorLogger.SubscribeToErrorResponse(405, delegate
            {
                loader.StartLoading(delegate
                {
                    mmController.ShowError("Wormix_Http_Error_Template", Reconnect, "Attention", 206);
                });
            }
            );

            ErrorLogger.SubscribeToErrorResponse(404, delegate
            {
                loader.StartLoading(delegate
                {
                    mmController.ShowError("Wormix_Http_Error_Template", Reconnect, "Attention", 404);
                });
            });

            ErrorLogger.SubscribeToErrorResponse(4040, delegate
            {
                loader.StartLoading(delegate
                {
                    mmController.ShowError("Wormix_Http_Error_Template", Reconnect, "Attention", 205);
                });
            }
            );

            ErrorLogger.SubscribeToErrorResponse(406, delegate
            {
                loader.StartLoading(delegate
                {
                    mmController.ShowError("Wormix_Http_Error_Template", Reconnect, "Attention", 204);
                });
            }
            );

            ErrorLogger.SubscribeToErrorResponse(505, delegate
            {
                loader.StartLoading(delegate
                {
                    mmController.ShowError("Wormix_Http_Error_Template", Reconnect, "Attention", 505);
                });
            }
            );
            ErrorLogger.SubscribeToErrorResponse(717, delegate
            {
                loader.StartLoading(delegate
                {
                    mmController.ShowError("Wormix_Http_Error_Template", Reconnect, "Attention", 717);
                });
            }
            );
            #endregion

        }

        /// <summary>
        /// Starts opponent search. It records the battle type, resets the mission and by-id flags,
        /// initialises mana and shows the search screen. While training bots are available, a PvE
        /// battle starts at once. Otherwise a PvP search starts, and for RANDOM_PVE a cooldown
        /// starts PvE after the lobby delay.
        /// </summary>
        public void StartPvP(BattleType BattleType)
        {
            PvpType = BattleType;

            AttackManager.IsMissions = false;
            AttackManager.IsPVPById = false;

            ManaGeneratorManager.Init();

            MainMenuController.Instance.ChangeState(MainMenuState.SearchOpponent, true, false);
            if (PvpBotManager.CountAvailableTraining() > 0)
                PvpStreamManager.StartBattlePvE();
            else
            {
                PvpStreamManager.StartBattle(BattleType);
                if (BattleType == BattleType.RANDOM_PVE)
                {
                    // The delay comes from the user's town hall level. For example, level 3 with
                    // the default table gives 20. A level missing from the table makes the
                    // dictionary indexer throw KeyNotFoundException.
                    var townHallLevel = Profiles.UserPlanet.GetBuilding(BuildingType.TownHall).GetLevel();
                    var lobbyDelayLevel = levelToLobbyDelay[townHallLevel]; 
                    startBattlePvECooldown = cooldownStopEnemySelection = CooldownManager.AddCooldown(lobbyDelayLevel, null, () => PvpStreamManager.StartBattlePvE());
                }
            }
        }

        /// <summary>
        /// Called once an opponent is found. The pending PvE fallback cooldown is removed first, so
        /// it cannot start a second battle over this one.
        /// </summary>
        public void CreatePlanetPvP()
        {
            MainMenuController.Instance.BackToRoot();
            CooldownManager.RemoveCooldown(cooldownStopEnemySelection);

            AttackManager.AttackState = AttackStateEnum.Battle;
            OnBeforePlanetLoaded.TryCall();
			// Builds the PvP planet from the profile PlanetManager currently holds, not from a
			// fresh server reply.
			PlanetManager.Initialize<PVPPlanet>(PlanetManager.GetCurrentProfile(), monoBehaviour.transform.parent);
            ChangeState(GameState.Attack);
            mmController.ChangeState(MainMenuState.Attack);
            AttackTerrainManager.InitBattle();

            OnAfterPlanetLoaded.TryCall();
            AttackManager.InitBattle();

            TestLogger.AddLog("CreatePlanetPvP", SpawnUnitManager.FixedUpdateCount.ToString());
        }

        /// <summary>
        /// Resets the same flags and mana generator as StartPvP, then hands the rest to the stream
        /// manager. isFullLoad is true when resuming after login.
        /// </summary>
        public void PVPBattleReconnect(long battleId, bool isFullLoad)
        {
            AttackManager.IsMissions = false;
            AttackManager.IsPVPById = false;

            ManaGeneratorManager.Init();

            PvpStreamManager.ReconnectBattle(battleId, isFullLoad);
        }

        public void ShowStartLoading(Action cellback)
        {
            loader.StartLoading(cellback);
        }

        public void HideStartLoading(Action cellback = null)
        {
            loader.StopLoading(cellback);
        }

        /// <summary>
        /// Leaves opponent search. It removes the PvE fallback cooldown if one was started and
        /// picks a gold amount by battle type: 100 (the value of MaxNumRetries) for WAGER_GOLD_100,
        /// 1000 for WAGER_GOLD_1000, otherwise 0. It passes that amount as a resource string to
        /// ChangeStored, then refreshes the bet window, goes back and closes the PvP connection.
        /// </summary>
        public void CancelSearchEnemy()
        {
            if (startBattlePvECooldown != null) CooldownManager.RemoveCooldown(startBattlePvECooldown);            

            int value = 0;
            if (PvpType == BattleType.WAGER_GOLD_100)
                value = MaxNumRetries;
            if (PvpType == BattleType.WAGER_GOLD_1000)
                value = 1000;

            UserProfileManager.ChangeStored(ResourceMap.StringToResourceMap(value + " Gold"));
            MainMenuController.Instance.GetRootContext().WindowPvpBet.Init();

            MainMenuController.Instance.Back();
            PvpConnection.Disconnect();
        }
    }
}
