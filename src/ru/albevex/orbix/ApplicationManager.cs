/*
 * Boots the game scene and then drives the per-frame work of the injected managers. Start injects
 * this component and hands every prefab array set on it to the prefab manager. It then starts the
 * game manager over two frames, moving the preloader to 0, 15, 40 and 50; the planet-loaded event
 * later moves it to 100. FixedUpdate ticks the ping, cooldown, game, spawn, replay, PvP and
 * targeting managers, while Update pins the frame rate and pumps the PvP connection and platform
 * code. Pause and quit both run the local cooldown save through two private delegates, and a
 * resume on the player's own planet either resyncs from the stored pause time or reconnects.
 */
namespace ru.albevex.orbix
{

    using UnityEngine;
    using System.Collections;
    using ru.albevex.orbix.network.controllers;
    using System;
    using Assets.Loader;
    using Assets.Common.Extensions;
    using ru.albevex.orbix.world.managers;
    using ru.albevex.orbix.network;

    public class ApplicationManager : MonoBehaviour, IoC.IInitialize
    {
        [IoC.Inject]
        public IConnection MainConnection { private get; set; }
        [IoC.Inject]
        public IClanConnection ClanConnection { private get; set; }
        [IoC.Inject]
        public IPingController PingController { private get; set; }
        [IoC.Inject]
        public world.common.IGamePrefabManager PrefabManager { private get; set; }
        [IoC.Inject]
        public world.common.IGameDataManager DataManager { private get; set; }
        [IoC.Inject]
        public world.managers.ICooldownManager CooldownManager { private get; set; }
        [IoC.Inject]
        public world.managers.IFreeCooldownManager FreeCooldownManager { private get; set; }
        [IoC.Inject]
        public ClanModel ClanModel { protected get; set; }
        [IoC.Inject]
        public world.managers.IGameManager GameManager { protected get; set; }
        [IoC.Inject]
        public settings.ILocalCooldownManager LocalCooldownManager { protected get; set; }
        [IoC.Inject]
        public IGameObjectPoolManager GameObjectPoolManager { protected get; set; }
        [IoC.Inject]
        public test.IReplayManager ReplayManager { protected get; set; }
        [IoC.Inject]
        public ISoundManager SoundManager { protected get; set; }
        [IoC.Inject]
        public attack.IAttackManager AttackManager { protected get; set; }
        [IoC.Inject]
        public ISpawnUnitManager SpawnUnitManager { protected get; set; }
        [IoC.Inject]
        public gui.IMenuBuilder MenuBuilder { protected get; set; }
        [IoC.Inject]
        public world.model.IProfiles Profiles { protected get; set; }
        [IoC.Inject]
        public IWebImageManager WebImageManager { protected get; set; }
        [IoC.Inject]
        public network.Soket.IPvpConnection PvpConnection { protected get; set; }
        [IoC.Inject]
        public network.Soket.IPvpConnectionController IPvpConnectionController { protected get; set; }
        [IoC.Inject]
        public world.managers.IPvpStreamManager PvpStreamManager { protected get; set; }
        [IoC.Inject]
        public world.managers.IPvpBotManager PvpBotManager { protected get; set; }
        [IoC.Inject]
        public attack.ITargetManager TargetManager { protected get; set; }
        [IoC.Inject]
        public IPreloaderManager PreloaderManager { protected get; set; }
        [IoC.Inject]
        public ITagManager TagManager { protected get; set; }
        [IoC.Inject]
        public ru.albevex.orbix.depend.IPlatformDependent PlatformDependent { protected get; set; }

        /// <summary>
        /// Keeps gameMode consistent with edit mode. Outside edit mode the two
        /// CalculateMaxUnitsFromTH modes become Normal. In edit mode any other mode becomes
        /// CalculateMaxUnitsFromTHNormal, while CalculateMaxUnitsFromTHWithoutMana is kept. For
        /// example, Normal with IS_EDIT_MODE set turns into CalculateMaxUnitsFromTHNormal.
        /// </summary>
        public void OnInject()
        {
            if (!settings.Settings.IS_EDIT_MODE)
            {
                if (gameMode == GameModeEnum.CalculateMaxUnitsFromTHNormal ||
                        gameMode == GameModeEnum.CalculateMaxUnitsFromTHWithoutMana)
                {

                    gameMode = GameModeEnum.Normal;
                }
            }
            if (settings.Settings.IS_EDIT_MODE)
            {
                if (gameMode != GameModeEnum.CalculateMaxUnitsFromTHNormal &&
                    gameMode != GameModeEnum.CalculateMaxUnitsFromTHWithoutMana)
                {

                    gameMode = GameModeEnum.CalculateMaxUnitsFromTHNormal;
                }
            }

        }

        /// <summary>
        /// Filled in Start with LocalCooldownManager.Save and run through TryCall from
        /// OnApplicationQuit.
        /// </summary>
        private Action onApplicationQuit;
        /// <summary>
        /// Also receives LocalCooldownManager.Save in Start, but OnApplicationPause runs it only
        /// when the current planet is not the user's own.
        /// </summary>
        private Action onApplicationPause;

        #region PREFABS

        /// <summary>
        /// Prefab arrays and objects set on the component; Start passes each one to its matching
        /// PrefabManager init call.
        /// </summary>
        public world.data.BuldingPrefabs[] buildingsPrefabs;
        public GameObject buildingChest;
        public world.data.UniquePrefab[] sectorShifts;
        public world.data.UniquePrefab[] sectors;
        public world.data.UniquePrefab[] undergroundSectors;
        public world.data.UniquePrefab[] islands;
        public world.data.UniquePrefab[] shapes;
        public world.data.UniquePrefab[] plates;
        public world.data.UniquePrefab[] covers;
        public world.data.UniquePrefab[] obstacles;
        public world.data.UniquePrefab[] front_decors;
        public world.data.UniquePrefab[] back_decors;
        public world.data.UniquePrefab[] units;
        public world.data.UniquePrefab[] otherDecor;
        public GameObject constructionYardPrefab;
        public GameObject[] effects;
        public world.data.UniquePrefab[] spells;
        public GameObject[] buildingHints;
        public GameObject[] buffs;
        public GameObject[] bulletsAll;

        #endregion

        #region Orbix Extensions

        public LoaderService loader;
        public world.utils.GameObjectPool gameObjectPool;
        public GameObject soundManager;

        #endregion
        /// <summary>
        /// May be rewritten by OnInject, and is then passed to GameManager.Init.
        /// </summary>
        public GameModeEnum gameMode;
        public GameObject missionPlanet;

        private void Awake()
        {
            // Keeps the player running while the app is unfocused, so the update loops and network
            // pumping continue.
            Application.runInBackground = true;
        }
        // Use this for initialization
        IEnumerator Start()
        {
            Time.timeScale = 1;

            // Injection has to come first, because every manager used below is an injected
            // property.
            MonoInjection.Inject(this);
            TagManager.Init(this);
            PreloaderManager.SetProgress(0);

            MenuBuilder.LoadBeforePlanet();

            SoundManager.Initialize(soundManager, this);

            // Loading the sound state and connecting to the game server wait until the menu
            // builder reports completion, not the end of Start.
            MenuBuilder.OnCompleat += () =>
            {

                SoundManager.LoadState();

                GameManager.Connect();
            };
            PreloaderManager.SetProgress(15);
            // Subscribed before GameManager.Init runs, and OnAfterPlanetLoaded is where the
            // preloader reaches 100.
            GameManager.OnAfterPlanetLoaded += OnAfterPlanetLoaded;
            WebImageManager.Init(this);
            DataManager.Initialize();
            PrefabManager.InitBuildingsPrefabs(buildingsPrefabs);
            PrefabManager.InitBuildingChest(buildingChest);
            PrefabManager.InitSectorsPrefabs(sectors);
            PrefabManager.InitSectorShiftsPrefabs(sectorShifts);
            PrefabManager.InitUndergroundSectorsPrefabs(undergroundSectors);
            PrefabManager.InitIslandsPrefabs(islands);
            PrefabManager.InitPlatesPrefabs(plates);
            PrefabManager.InitCoversPrefabs(covers);
            PrefabManager.InitObstaclesPrefabs(obstacles);
            PrefabManager.IniFrontDecor(front_decors);
            PrefabManager.IniBacktDecor(back_decors);
            PrefabManager.InitShapesPrefabs(shapes);
            PrefabManager.InitUnitsPrefabs(units);
            PrefabManager.InitOtherDecorPrefabs(otherDecor);
            PrefabManager.InitConstructionYardPrefab(constructionYardPrefab);
            PrefabManager.InitEffectsPrefabs(effects);
            PrefabManager.InitBuildingHints(buildingHints);
            PrefabManager.InitSpells(spells);
            PrefabManager.InitBuffsPrefabs(buffs);
            PrefabManager.InitBulletsAllPrefabs(bulletsAll);
            PrefabManager.InitMissionPalnet(missionPlanet);
            GameObjectPoolManager.SetPool(gameObjectPool);
            // Quit and pause both save the local cooldowns through the delegates.
            onApplicationQuit += LocalCooldownManager.Save;
            onApplicationPause += LocalCooldownManager.Save;
            PreloaderManager.SetProgress(40);
            // GameManager.Init runs on a later frame, after all prefabs and the object pool are
            // registered.
            yield return new WaitForEndOfFrame();

            GameManager.Init(loader, this, gameMode);
            yield return new WaitForEndOfFrame();
            PreloaderManager.SetProgress(50);

        }

        private void OnAfterPlanetLoaded()
        {
            PlatformDependent.OnPlanetLoad();
            PreloaderManager.SetProgress(100);
        }

        /// <summary>
        /// A default DateTime means no pause time is recorded; Sync checks for it and resets
        /// stopTime back to it.
        /// </summary>
        DateTime stopTime = new DateTime();
        /// <summary>
        /// Runs the managers in a fixed order on every physics step; inside FixedUpdate, Unity's
        /// Time.deltaTime gives the fixed step length.
        /// </summary>
        protected void FixedUpdate()
        {
            PingController.Tick(Time.deltaTime);
            CooldownManager.Update();
            FreeCooldownManager.Update();
            GameManager.Update();
            SpawnUnitManager.Update();
            ReplayManager.Update();

            PvpStreamManager.FixedUpdate();
            PvpBotManager.FixedUpdate();
            TargetManager.CustomUpdate();
        }

        void OnApplicationQuit()
        {
            onApplicationQuit.TryCall();
            // The cooldown save runs before the PvP connection is closed.
            PvpConnection.Disconnect();
        }

        private void Update()
        {
            // Writes the settings only when either one differs, forcing vSync off and 30 frames
            // per second even if something else changes them.
            if (QualitySettings.vSyncCount != 0 || Application.targetFrameRate != 30)
            {
                QualitySettings.vSyncCount = 0;
                Application.targetFrameRate = 30;
            }
            if (PvpConnection != null)
                PvpConnection.Update();
            if (PvpStreamManager != null)
                PvpStreamManager.Update();
            if (IPvpConnectionController != null)
                IPvpConnectionController.Update();
            if (PlatformDependent != null)
                PlatformDependent.Update();
        }

        /// <summary>
        /// On the user's own planet, pausing sends all pings and records the time. A resume within
        /// 30 seconds pings and calls Sync, and a later resume calls Reconnect; the cooldown save
        /// is not run on this path. On any other planet the save delegate runs on both pause and
        /// resume, and a resume reconnects unless the planet is a PvP planet.
        /// </summary>
        private void OnApplicationPause(bool pauseStatus)
        {
            if (Profiles != null && Profiles.IsCurrentUserPlanet())
            {

                if (pauseStatus)
                {
                    PingController.SendAllPing();
                    stopTime = (DateTime.Now);
                }
                else
                {
                    // With a 12 second pause the result is Sync; with 45 seconds it is Reconnect.
                    // If no pause was recorded, stopTime is the default DateTime, so the gap is
                    // huge and Reconnect is chosen.
                    if ((DateTime.Now - stopTime).TotalSeconds < 30)
                    {
                        PingController.SendAllPing();
                        Sync();
                    }
                    else if (GameManager != null)
                    {
                        GameManager.Reconnect();
                    }
                }
            }
            else
            {
                onApplicationPause.TryCall();
                if (!pauseStatus && GameManager != null && !Profiles.IsPvpPlanet())
                {
                    GameManager.Reconnect();
                    DisableSystemUI.DisableNavUI();
                }
            }

        }

        /// <summary>
        /// Applies the pause time to the cooldown and game managers, then clears it so a second
        /// resume cannot sync again.
        /// </summary>
        private void Sync()
        {
            if (stopTime == new DateTime())
                return;
            CooldownManager.Sync(stopTime);
            GameManager.Sync(stopTime);
            stopTime = new DateTime(); ;
        }
    }
}
