/*
 * Runs the client side of a PvP or PvE battle over an injected PvP connection. It sends create,
 * replay and reconnect requests. When the server replies, it fills in the battle id, seed,
 * participant numbers, island and THLVL levels, cups, names, planets and damage coefficients, then
 * signals the game through OnStartBattle and OnGetData. A battle starts along one of two paths. In
 * the first, PvpBattleCreated is answered with PvpReadyForBattle and StartPvpBattle then begins
 * the battle. In the second, PvpBattleTacts rebuilds the battle in one step for a full reload or a
 * replay. Flags set by the request methods let Update and BattleCreationFailure send a PvE request
 * again after a dropped connection or a failed creation. The file also holds Server, a
 * serializable host-and-port pair.
 */
using System;
using Assets.Common.Extensions;
using Assets.GUI.src.ndata;
using generated.com.albevex.orbix.messages.structures;
using generated.com.albevex.pvp.messages.battle.client;
using generated.com.albevex.pvp.messages.battle.server;
using generated.com.albevex.pvp.messages.handshake.client;
using generated.com.albevex.pvp.messages.handshake.server;
using generated.com.albevex.pvp.model;
using Albevex.Serialization;
using ru.albevex.orbix.attack;
using ru.albevex.orbix.depend;
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.world.utils;
using UnityEngine;
using IoC;
using ru.albevex.orbix.tutorial;

namespace ru.albevex.orbix.network.Soket
{
    public class PvpConnectionController : IPvpConnectionController, IInitialize
    {
        /// <summary>
        /// Receives whether the local player is the first participant.
        /// </summary>
        public Action<bool> OnStartBattle { get; set; }
        public Action<PvpTact> OnGetData { get; set; }

        [Inject]
        public IPvpConnection PvpConnection { protected get; set; }

        [Inject]
        public IProfiles Profiles { protected get; set; }

        [Inject]
        public IPlatformDependent PlatformDependent { protected get; set; }

        [Inject]
        public IAttackManager AttackManager { protected get; set; }

        [Inject]
        public IAttackTerrainManager AttackTerrainManager { protected get; set; }

        [Inject]
        public ITargetManager TargetManager { protected get; set; }

        [Inject]
        public IGameManager GameManager { protected get; set; }

        [Inject]
        public IGameDataManager GameDataManager { protected get; set; }

        [Inject]
        public IFreeCooldownManager CooldownManager { protected get; set; }

        [Inject]
        public IConnection MainConnection { protected get; set; }

        [Inject]
        public IPvpBotManager PvpBotManager { protected get; set; }

        [Inject]
        public IPvpStreamManager PvpStreamManager { protected get; set; }

        [Inject]
        public ITutorialController TutorialController { protected get; set; }

        public long BattleId { get; private set; }

        /// <summary>
        /// Index, 0 or 1, of the local player in the participants array. StartPvpBattle later
        /// overwrites it with the server's playerNum.
        /// </summary>
        public byte PlayerNum { get; private set; }

        public byte EnemyNum { get; private set; }

        /// <summary>
        /// Taken from the battle message. InitFromParticipants uses it to pick the bot's name and
        /// cup offset.
        /// </summary>
        public int Seed { get; private set; }

        /// <summary>
        /// One plus 1% per point of the player's Armory coefficient. SetDefDamageCoef sets it, and
        /// its default is 1.
        /// </summary>
        public float defDemagePlayerCoef { get; private set; }

        public float defDemageEnemyCoef { get; private set; }

        public bool IsFullReload { get; protected set; }

        public bool IsRecoveryBattle { get; private set; }

        public bool IsPlayReplay { get; set; }

        public int PlayerIslandLvl { get; private set; }

        public int EnemyIslandLvl { get; private set; }

        public int PlayerTHLVL { get; private set; }

        public int EnemyTHLVL { get; private set; }

        public int PlayerCups { get; private set; }

        public int EnemyCups { get; private set; }

        public string PlayerName { get; private set; }

        public string EnemyName { get; private set; }

        public bool IsBotBattle { get; private set; }

        public short[] MiningCamps { get; private set; }

        /// <summary>
        /// Set true when an end-battle result is above 2. Cleared when a new battle is created.
        /// </summary>
        public bool IsOutOfSync { get; set; }

        public BattleType BattleType { get; set; }

        public Planet PlayerPlanet { get; set; }

        public Planet EnemyPlanet { get; set; }
        /// <summary>
        /// True when the first participant's profile id matches the local user's. Passed to
        /// OnStartBattle.
        /// </summary>
        private bool isFirstParticipant;
        /// <summary>
        /// These flags record which request is in progress and which server reply is awaited.
        /// Update and BattleCreationFailure read them to decide whether to send a PvE request
        /// again.
        /// </summary>
        private bool tryBattleRequest;
        private bool tryBattleRequestPvE;
        private bool tryPvpReadyForButtle;
        private bool tryPvpBattleCreated;
        private string Uid = string.Empty;

        /// <summary>
        /// Registers one handler per server message type. PvpTact is forwarded unchanged to
        /// OnGetData.
        /// </summary>
        public void OnInject()
        {
            PvpConnection.Subscribe<PvpBattleCreated>(OnPvpBattleCreated);
            PvpConnection.Subscribe<StartPvpBattle>(OnStartPvpBattle);

            PvpConnection.Subscribe<PvpTact>(delegate (BasicCommand cmd)
            {
                PvpTact pvpTact = cmd as PvpTact;
                OnGetData.TryCall(pvpTact);
            });
            PvpConnection.Subscribe<PvpEndBattle>(GetEndBattle);

            PvpConnection.Subscribe<PvpBattleTacts>(GetBattleTacts);

            PvpConnection.Subscribe<PvpLoginError>(GetLoginError);

            PvpConnection.Subscribe<PvpBattleCreationFailure>(BattleCreationFailure);
        }

        /// <summary>
        /// Any login error drops the PvP connection. Error 5 also asks the game manager to
        /// reconnect.
        /// </summary>
        private void GetLoginError(BasicCommand cmd)
        {
            PvpLoginError error = cmd as PvpLoginError;
            Disconnect();
            if (error.error == 5)
            {
                GameManager.Reconnect();
            }
        }

        /// <summary>
        /// The create request is sent only from the connect success callback, after up to three
        /// connect attempts. A failed connect is only logged.
        /// </summary>
        public void BattleRequest(BattleType BattleType)
        {
            tryBattleRequest = true;
            tryBattleRequestPvE = false;
            tryPvpReadyForButtle = false;
            IsRecoveryBattle = false;
            IsPlayReplay = false;
            var uid = PlatformDependent.GetLogin();

            // The login is read once before connecting and captured by the callback. The
            // participants list holds only the local profile, and the server fills in the
            // opponent.
            PvpConnection.Connect(3, () => PvpConnection.Send(new PvpCreateBattleRequest
            {
                profileId = Profiles.UserProfile.ProfileId,
                uid = uid,
                battleType = (short)BattleType,
                platformId = (byte)PlatformDependent.GetPlatformId(),
                participants = new int[] { Profiles.UserProfile.ProfileId }
            }), () =>
               {
                   Debug.LogWarning("error Connect");
               });
        }

        /// <summary>
        /// Sets IsPlayReplay, which is what lets GetBattleTacts accept the PvpBattleTacts reply for
        /// this replay.
        /// </summary>
        public void ReplayRequest(long battleId)
        {
            var uid = PlatformDependent.GetLogin();

            PvpConnection.Connect(3, () => PvpConnection.Send(new PvpReplayRequest
            {
                battleId = battleId,
                profileId = Profiles.UserProfile.ProfileId,
                uid = uid,
                platformId = (byte)PlatformDependent.GetPlatformId(),
            }), () =>
               {
                   Debug.LogWarning("error Connect");
               });
            IsPlayReplay = true;
        }

        /// <summary>
        /// The fail callback calls this method again, so each connect failure starts a new round of
        /// three attempts. tryPvpBattleCreated is set only once a connection exists, and it marks
        /// that the creation reply is awaited.
        /// </summary>
        public void BattleRequestPvE()
        {
             IsPlayReplay = false;
            var uid = PlatformDependent.GetLogin();
            PvpConnection.Connect(3, () =>
            {
                IsRecoveryBattle = false;
                tryPvpBattleCreated = true;
                PvpConnection.Send(new PvpCreateBattleRequest
                {
                    profileId = Profiles.UserProfile.ProfileId,
                    uid = uid,
                    battleType = (short)BattleType.PVE,
                    platformId = (byte)PlatformDependent.GetPlatformId(),
                    participants = new int[] { Profiles.UserProfile.ProfileId }
                });
            }, () =>
            {
                Debug.LogError("error Connect BattleRequestPvE");
                BattleRequestPvE();
            });
            
            // These flags are set after Connect is called. They mark PvE as the current request
            // and clear any wait for the battle start.
            tryBattleRequest = false;
            tryBattleRequestPvE = true;
            tryPvpReadyForButtle = false;
        }

        /// <summary>
        /// Any creation failure disconnects. The request is repeated only when the pending request
        /// was PvE.
        /// </summary>
        private void BattleCreationFailure(BasicCommand obj)
        {
            PvpConnection.Disconnect();
            if (tryBattleRequestPvE)
            {
                BattleRequestPvE();
            }
        }

        /// <summary>
        /// Acts only while the tutorial is active. If a PvE request is waiting for the
        /// battle-created or the start message and the connection is down, both checked flags are
        /// cleared and the request is sent again. BattleRequestPvE sets tryBattleRequestPvE again
        /// at once, but the wait flags stay off until the new connect succeeds, so one drop
        /// triggers one resend.
        /// </summary>
        public void Update()
        {
            if (TutorialController != null && TutorialController.IsActive)
            {
            if (tryBattleRequestPvE && tryPvpReadyForButtle && !PvpConnection.IsConnected())
            {
                tryPvpReadyForButtle = false;
                tryBattleRequestPvE = false;
                Debug.LogError("tryBattleRequestPvE && tryPvpReadyForButtle && !PvpConnection.IsConnected()");
                BattleRequestPvE();
            }
             if (tryBattleRequestPvE && tryPvpBattleCreated && !PvpConnection.IsConnected())
            {
                tryPvpBattleCreated = false;
                tryBattleRequestPvE = false;
                Debug.LogError("tryBattleRequestPvE && tryPvpBattleCreated && !PvpConnection.IsConnected()");
                BattleRequestPvE();
            }
            }
        }
        
        /// <summary>
        /// Switches the awaited reply from battle-created to battle start right away. The battle
        /// fields are filled and PvpReadyForBattle is sent only inside the ShowStartLoading
        /// callback.
        /// </summary>
        private void OnPvpBattleCreated(BasicCommand cmd)
        {
            tryPvpBattleCreated = false;
            tryPvpReadyForButtle = true;            
            GameManager.ShowStartLoading(() =>
            {
                PvpBattleCreated msg = cmd as PvpBattleCreated;

                BattleType = (BattleType)msg.battleType;
                MiningCamps = msg.miningCamps;
                BattleId = msg.battleId;
                // Seed has to be set before InitFromParticipants, which uses it for the bot's name
                // and cups.
                Seed = msg.seed;
                PvpConnection.Send(new PvpReadyForBattle { battleId = msg.battleId });
                InitFromParticipants(msg.participants);
                IsOutOfSync = false;
                GameManager.HideStartLoading();
            });
        }

        /// <summary>
        /// The local player is index 0 when the first participant's profile id matches the user's,
        /// and index 1 otherwise. A single participant means a bot battle, and a second entry is
        /// built from the first.
        /// </summary>
        private void InitFromParticipants(PvpProfileStructure[] participants)
        {
            isFirstParticipant = participants[0].getProfileId() == Profiles.UserProfile.ProfileId;
            PlayerNum = (byte)((isFirstParticipant) ? 0 : 1);
            EnemyNum = (byte)((isFirstParticipant) ? 1 : 0);

            IsBotBattle = participants.Length == 1;
            if (IsBotBattle)
            {
                // The bot entry takes every listed field from the player's entry, including the
                // planet. Only its name and cups are changed below.
                participants = new[] {
                participants[0],
                new PvpProfileStructure()
                {
                    cups = participants[0].cups,
                    experience = participants[0].experience,
                    name = participants[0].name,
                    planet = participants[0].planet,
                    gem = participants[0].gem,
                    platformId = participants[0].platformId,
                    resources = participants[0].resources,
                    profileId = participants[0].profileId
                }
                };

                participants[1].name = PvpBotManager.GetBotName(Seed);
                System.Random rnd = new System.Random(Seed);
                // The cups shift by a seeded offset from -65 to 74, since Random.Next excludes its
                // upper bound, and are then clamped to 0..10000. For example, 40 cups with an
                // offset of -60 gives 0. The same seed always gives the same bot.
                participants[1].cups = Mathf.Clamp(participants[1].cups + rnd.Next(-65, 75), 0, 10000);
            }

            PlayerIslandLvl = participants[PlayerNum].planet.islandsLevel;
            EnemyIslandLvl = participants[EnemyNum].planet.islandsLevel;

            var sectorsEnemy = participants[EnemyNum].planet.sectors;
            // The first sector with buildingId 0 and categoryId 1 supplies EnemyTHLVL. If there is
            // no such sector, the previous value stays.
            foreach (Sector sector in sectorsEnemy)
            {
                if (sector.buildingId == 0 && sector.categoryId == 1)
                {
                    EnemyTHLVL = sector.buildingLevel;
                    break;
                }
            }
            EnemyCups = participants[EnemyNum].cups;
            EnemyName = participants[EnemyNum].name;


            var sectorsPlayer = participants[PlayerNum].planet.sectors;
            foreach (Sector sector in sectorsPlayer)
            {
                if (sector.buildingId == 0 && sector.categoryId == 1)
                {
                    PlayerTHLVL = sector.buildingLevel;
                    break;
                }
            }
            PlayerCups = participants[PlayerNum].cups;
            PlayerName = participants[PlayerNum].name;

            PlayerPlanet = participants[PlayerNum].planet;
            EnemyPlanet = participants[EnemyNum].planet;

            // Needs PlayerPlanet and EnemyPlanet, which are set just above.
            SetDefDamageCoef();
        }

        /// <summary>
        /// Clearing the ready flag ends the wait for the start message, so Update stops resending.
        /// AttackPVP is initialised before OnStartBattle fires.
        /// </summary>
        private void OnStartPvpBattle(BasicCommand cmd)
        {
            tryPvpReadyForButtle = false;
            StartPvpBattle msg = cmd as StartPvpBattle;
            PlayerNum = msg.playerNum;
            RootModel.instance.rootContext.AttackPVP.Init();
            OnStartBattle.TryCall(isFirstParticipant);
            RootModel.instance.rootContext.DebugWindow.BattleId = msg.battleId;
        }

        /// <summary>
        /// Each side's coefficient starts at 1. The first Armory sector found on a planet sets that
        /// side's value to 1 + 0.01 × the building data coefficient, so a coefficient of 15 gives
        /// 1.15. A planet without an Armory keeps 1.
        /// </summary>
        private void SetDefDamageCoef()
        {
            var ArmoryId = PlanetHelper.GetBuildingIdByUniqueId(BuildingType.Armory.BuildingTypeId);
             defDemagePlayerCoef = 1f;
            defDemageEnemyCoef = 1f;
            var coefficient = 0;
            foreach (var item in PlayerPlanet.sectors)
            {
                if (ArmoryId == item.buildingId)
                {
                    var researcherData = GameDataManager.GetBuildingData<ResearcherBuildingData>(BuildingType.Armory.BuildingTypeId, item.buildingLevel);
                    coefficient = researcherData.Сoefficient;
                    defDemagePlayerCoef = 1f + 0.01f * coefficient;
                    break;
                }
            }

            foreach (var item in EnemyPlanet.sectors)
            {
                if (ArmoryId == item.buildingId)
                {
                    var researcherData = GameDataManager.GetBuildingData<ResearcherBuildingData>(BuildingType.Armory.BuildingTypeId, item.buildingLevel);
                    coefficient = researcherData.Сoefficient;
                    defDemageEnemyCoef = 1f + 0.01f * coefficient;
                    break;
                }
            }
        }

        /// <summary>
        /// With fromEnemy set, the actions are tagged with EnemyNum instead of PlayerNum.
        /// </summary>
        public void SendData(byte[] data, bool fromEnemy = false)
        {
            PvpConnection.Send(new PvpAction
            {
                battleId = BattleId,
                actionStructure = new PvpActionStructure
                {
                    actions = data,
                    playerNum = fromEnemy ? EnemyNum : PlayerNum

                }
            });
        }

        public void Disconnect()
        {
            PvpConnection.Disconnect();
        }

        /// <summary>
        /// Sends the command returned by GetBattleStatus(true) as the end-of-battle message.
        /// </summary>
        public void SendEndBattle()
        {
            PvpConnection.Send(AttackManager.GetBattleStatus(true));
        }
        /// <summary>
        /// Copies the cups and chest type into AttackPVP. A negative chest type leaves the ship
        /// icon unchanged. A battleResult above 2 logs the unit, building and island counts along
        /// with GetHesh, as an error in the editor and a warning elsewhere, and marks the battle
        /// out of sync.
        /// </summary>
        public void GetEndBattle(BasicCommand cmd)
        {
            PvpEndBattle msg = cmd as PvpEndBattle;
            var attackPVP = RootModel.instance.rootContext.AttackPVP;
            attackPVP.CupsResult = (int)msg.cups;
            attackPVP.ShipId = msg.chestTypeId;
            if (msg.chestTypeId >= 0) attackPVP.ShipIcon = GameDataManager.GetSmallShipIcon(msg.chestTypeId);
            Debug.Log("BATTLE RESULT = " + msg.battleResult);
            if (msg.battleResult > 2)
            {
                var hesh = "P.Units = " + TargetManager.GetAllPlayerUnits().Count + " E.Units = " + TargetManager.GetAllEnemyUnits().Count +
               " P.Buildings = " + TargetManager.GetAllPlayerBuildings().Count + " E.Buildings = " + TargetManager.GetAllEnemyBuildings().Count +
               " P.Islands = " + TargetManager.GetAllPlayerIslands().Count + " E.Islands = " + TargetManager.GetAllEnemyIslands().Count +
               " Terrain Hesh = " + AttackTerrainManager.GetHesh();
                if (Application.isEditor)
                {
                    Debug.LogError("Battle out of sync state =" + msg.battleResult);
                    Debug.LogError("hesh - " + hesh);
                }
                else
                {
                    Debug.LogWarning("Battle out of sync state =" + msg.battleResult);
                    Debug.LogWarning("hesh - " + hesh);
                }
                IsOutOfSync = true;
            }
        }

        /// <summary>
        /// Marks the battle as a recovery. isFullLoad decides whether the PvpBattleTacts reply is
        /// applied.
        /// </summary>
        public void BattleReconnect(long battleId, bool isFullLoad)
        {
            AttackManager.IsPVP = true;
            IsFullReload = isFullLoad;
            IsRecoveryBattle = true;
            var uid = PlatformDependent.GetLogin();
            
            PvpConnection.Connect(3, () => PvpConnection.Send(new PvpReconnectRequest
            {
                profileId = Profiles.UserProfile.ProfileId,
                uid = uid,
                platformId = (byte)PlatformDependent.GetPlatformId(),
                battleId = battleId
            }), () =>
               {
                   Debug.LogWarning("error Connect");
               });
        }

        public bool IsSendGetReplay { get; private set; }
        /// <summary>
        /// Ignored unless a full reload or a replay is pending. Clearing IsFullReload means later
        /// tacts messages are ignored unless a replay is running.
        /// </summary>
        public void GetBattleTacts(BasicCommand cmd)
        {
            if (!IsFullReload && !IsPlayReplay)
            {
                return;
            }
            IsFullReload = false;
            IsSendGetReplay = false;

            PvpBattleTacts msg = cmd as PvpBattleTacts;

            BattleType = (BattleType)msg.battleType;
            RootModel.instance.rootContext.DebugWindow.BattleId = msg.battleId;
            MiningCamps = msg.miningCamps;
            InitFromParticipants(msg.participants);
            BattleId = msg.battleId;
            Seed = msg.seed;

            // AttackPVP is initialised before OnStartBattle, as in OnStartPvpBattle. The deck ends
            // up shown once the loading screen is hidden.
            RootModel.instance.rootContext.AttackPVP.Init();
            OnStartBattle.TryCall(isFirstParticipant);
            RootModel.instance.rootContext.AttackPVP.ShowDeck = false;
            GameManager.HideStartLoading();
            RootModel.instance.rootContext.AttackPVP.ShowDeck = false;
            RootModel.instance.rootContext.AttackPVP.ShowDeck = true;
        }

        public void EndRecoveryBattle()
        {
            IsRecoveryBattle = false;
        }

        public bool IsPauseBattle { get; private set; }

        /// <summary>
        /// The pause flag is set locally as soon as the message is sent, without waiting for a
        /// reply.
        /// </summary>
        public void PauseBattle()
        {
            PvpConnection.Send(new PauseBattle { battleId = BattleId});
            IsPauseBattle = true;
        }

        public void ResumeBattle()
        {
            PvpConnection.Send(new ResumeBattle { battleId = BattleId});
            IsPauseBattle = false;
        }
    }


    /// <summary>
    /// Host and port of one server, marked Serializable so a serializer can store it. The two
    /// constants hold fixed alternative port numbers for the main and PvP connections.
    /// </summary>
    [Serializable]
    public class Server
    {
        public const int AlternativeMainPort = 80;
        public const int AlternativePvpPort = 443;
        public string Host;
        public int Port;

        public Server(string host, int port)
        {
            Host = host;
            Port = port;
        }
    }
}
