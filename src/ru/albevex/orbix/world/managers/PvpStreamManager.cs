/*
 * Keeps both players' battle simulations in step by exchanging numbered tacts (server batches of
 * player actions) and mapping each tact onto the local fixed-frame counter. Local actions are
 * packed into byte arrays and sent through the connection controller. Incoming tacts wait in a
 * queue until the current tact reaches their number, then each action is scheduled for a fixed
 * frame derived from that number. FixedUpdate pauses time when local frames get ahead of the
 * newest tact, and speeds time up when queued tacts lie ahead. Before play starts, a seed-driven
 * map generator gives both clients the same layout.
 */
using ru.albevex.orbix.attack;
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.network.Soket;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.world.model.buildings;
using ru.albevex.orbix.world.model.sectors;
using ru.albevex.orbix.world.units;
using ru.albevex.orbix.world.utils;
using Albevex.Serialization;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ru.albevex.orbix.world.managers
{
    public class PvpStreamManager : IPvpStreamManager, IoC.IInitialize
    {
        /// <summary>
        /// Number of fixed frames per tact. It converts between frame counts and tact numbers in
        /// GetCurrentTact, SetMaxLag, ReadPacketCommands and the catch-up countdown.
        /// </summary>
        public int pingPeriod = 25;
        /// <summary>
        /// Fixed frame at which the simulation stalls until a newer tact arrives. Init sets it to
        /// pingPeriod - 1, which is 24 by default, and SetMaxLag only ever raises it.
        /// </summary>
        private int maxLag = 25;
        /// <summary>
        /// Tacts that have been received but not yet applied. FixedUpdate drains entries whose
        /// tactNum the local clock has reached.
        /// </summary>
        private List<generated.com.albevex.pvp.messages.battle.server.PvpTact> packetCommandsData = new List<generated.com.albevex.pvp.messages.battle.server.PvpTact>();
        /// <summary>
        /// While true, FixedUpdate may stall at maxLag. EndSendMessages clears it so the simulation
        /// runs on without waiting for tacts.
        /// </summary>
        private bool isSendMessages = true;

        /// <summary>
        /// Set when FixedUpdate froze time at maxLag. OnTact clears it once a new tact moves maxLag
        /// past the current frame.
        /// </summary>
        private bool stop = false;
        /// <summary>
        /// True while time runs faster to catch up with queued future tacts. FixedUpdate counts
        /// lostFrame down to end it.
        /// </summary>
        private bool force = false;
        /// <summary>
        /// Fixed frames left in the current catch-up, set to delta tacts times pingPeriod.
        /// </summary>
        private int lostFrame = 0;
        /// <summary>
        /// Set by StopBattle. Update then does nothing, and FixedUpdate keeps timeScale at 1.
        /// </summary>
        public bool endButtle = false;

        /// <summary>
        /// Highest tact number reached with no gap. A tact advances it only when its number is
        /// exactly one more. Reconnect handling uses it to skip tacts already seen.
        /// </summary>
        int oldTactNum = 0;

        /// <summary>
        /// Each dependency is set by the IoC container through the Inject attribute. The getters
        /// are protected, so only this class and its subclasses read them.
        /// </summary>
        [IoC.Inject]
        public IGameManager GameManager
        {
            protected get;
            set;
        }

        [IoC.Inject]
        public IUserProfileManager UserProfileManager
        {
            protected get;
            set;
        }

        [IoC.Inject]
        public ru.albevex.orbix.attack.IAttackTerrainManager AttackTerrainManager
        {
            protected get;
            set;
        }

        [IoC.Inject]
        public ru.albevex.orbix.world.model.IProfiles Profiles
        {
            protected get;
            set;
        }

        [IoC.Inject]
        public ru.albevex.orbix.test.IReplayManager ReplayManager
        {
            protected get;
            set;
        }

        [IoC.Inject]
        public ru.albevex.orbix.network.Soket.IPvpConnectionController PvpConnectionController
        {
            protected get;
            set;
        }

        [IoC.Inject]
        public ISpawnUnitManager SpawnUnitManager
        {
            protected get;
            set;
        }

        [IoC.Inject]
        public ru.albevex.orbix.network.Soket.IPvpConnection PvpConnection
        {
            protected get;
            set;
        }

        [IoC.Inject]
        public ru.albevex.orbix.attack.IAttackManager AttackManager
        {
            protected get;
            set;
        }

        [IoC.Inject]
        public ru.albevex.orbix.world.common.IGameDataManager GameDataManager
        {
            protected get;
            set;
        }

        [IoC.Inject]
        public ICooldownManager CooldownManager
        {
            protected get;
            set;
        }

        [IoC.Inject]
        public SectorUIManager SectorUIManager
        {
            protected get;
            set;
        }

        [IoC.Inject]
        public ru.albevex.orbix.tutorial.ITutorialController TutorialController
        {
            protected get;
            set;
        }


        [IoC.Inject]
        public ru.albevex.orbix.attack.ITargetManager TargetManager
        {
            protected get;
            set;
        }

        [IoC.Inject]
        public IPvpResourceManager PvpResourceManager
        {
            protected get;
            set;
        }

        /// <summary>
        /// Battle status snapshots sent every 500 fixed frames. They are kept so all of them can be
        /// sent again after a reconnect.
        /// </summary>
        List<generated.com.albevex.pvp.messages.battle.client.PvpBattleStatus> statuses = new List<generated.com.albevex.pvp.messages.battle.client.PvpBattleStatus>();

        /// <summary>
        /// Hooks Init to planet loading and subscribes to two server messages: full tact lists for
        /// reconnects and single live actions.
        /// </summary>
        public void OnInject()
        {
            GameManager.OnBeforePlanetLoaded += Init;

            PvpConnection.Subscribe<generated.com.albevex.pvp.messages.battle.server.PvpBattleTacts>(GetReconnectBattleTacts);
            PvpConnection.Subscribe<generated.com.albevex.pvp.messages.battle.client.PvpAction>(OnAction);
        }

        /// <summary>
        /// Resets the per-battle flags before each planet load, so a finished or stalled battle
        /// does not carry into the next one.
        /// </summary>
        void Init()
        {
            this.maxLag = pingPeriod - 1;
            isSendMessages = true;
            stop = false;
            force = false;
            endButtle = false;
        }

        /// <summary>
        /// Drops tacts left from an earlier battle, requests a battle of the given type, then
        /// routes incoming tacts to OnTact and the start signal to OnStartBattle.
        /// </summary>
        public void StartBattle(BattleType BattleType)
        {
            packetCommandsData.Clear();

            PvpConnectionController.BattleRequest(BattleType);
            PvpConnectionController.OnGetData = OnTact;
            PvpConnectionController.OnStartBattle = OnStartBattle;
        }

        public void StartBattlePvE()
        {
            packetCommandsData.Clear();

            PvpConnectionController.BattleRequestPvE();
            PvpConnectionController.OnGetData = OnTact;
            PvpConnectionController.OnStartBattle = OnStartBattle;
        }

        /// <summary>
        /// Asks to rejoin a running battle. The tact queue is emptied first, so only tacts
        /// delivered after the rejoin are applied.
        /// </summary>
        public void ReconnectBattle(long battleId, bool isFullLoad)
        {
            packetCommandsData.Clear();

            PvpConnectionController.BattleReconnect(battleId, isFullLoad);
            PvpConnectionController.OnGetData = OnTact;
            PvpConnectionController.OnStartBattle = OnStartBattle;
        }


        /// <summary>
        /// Turns the start flag into a 1-or-2 player number for the replay and terrain managers.
        /// This differs from PvpConnectionController.PlayerNum, which is 0 or 1. Both town halls
        /// have their HP refreshed after the PvP planet is built, and then the map is generated.
        /// </summary>
        public void OnStartBattle(bool isFirst)
        {
            int playerNum = isFirst ? 1 : 2;
            ReplayManager.SetPvpPalyerCount(playerNum);

            AttackTerrainManager.InitPlayerAndEnemyIndex(playerNum == 1);
            GameManager.CreatePlanetPvP();


            var myLvl = UserProfileManager.Townhall.Level();
            Profiles.CurrentPlanet.GetSector(AttackTerrainManager.playerIndex).GetBuilding().UpdateHP();
            Profiles.CurrentPlanet.GetSector(AttackTerrainManager.enemyIndex).GetBuilding().UpdateHP();

            // A battle being recovered already has its players recorded, so the local player is
            // added only on a fresh start.
            if (!PvpConnectionController.IsRecoveryBattle)
            {
                ReplayManager.AddPvpPlayer(myLvl);
            }

            MapGenerate();
        }

        /// <summary>
        /// Builds the battle map identically on both clients. Every random draw comes from one
        /// seeded generator, so the draws must happen in the same order on each side. Changing,
        /// adding or reordering a random.Next call would desynchronise the two maps.
        /// </summary>
        public void MapGenerate()
        {
            statuses = new List<generated.com.albevex.pvp.messages.battle.client.PvpBattleStatus>();
            oldTactNum = 0;

            // Both clients receive the same Seed, so they draw the same sequence of numbers.
            System.Random random = new System.Random((int)PvpConnectionController.Seed);
            // Next's upper bound is exclusive, so this picks sector 1 to 6. The enemy sector is
            // the one 14 steps further on, wrapped by NormalizeIndex.
            int playerIndex = random.Next(1, 7);
            int enemyIndex = Profiles.CurrentPlanet.NormalizeIndex(14 + playerIndex);

            // Mining camp sectors are drawn from 22 to 26 and mirrored the same way, 14 sectors
            // on.
            int miningCampPlayerIndex = random.Next(22, 27);
            int miningCampEnemyIndex = Profiles.CurrentPlanet.NormalizeIndex(14 + miningCampPlayerIndex);

            // The draws above describe player 0's side. Player 1 swaps them, so each client places
            // its own buildings on its own half of the planet.
            int pIndex = PvpConnectionController.PlayerNum == 0 ? playerIndex : enemyIndex;
            int mPlayerIndex = PvpConnectionController.PlayerNum == 0 ? miningCampPlayerIndex : miningCampEnemyIndex;

            int eIndex = PvpConnectionController.PlayerNum == 0 ? enemyIndex : playerIndex;
            int mEnemyIndex = PvpConnectionController.PlayerNum == 0 ? miningCampEnemyIndex : miningCampPlayerIndex;


            // MiningCamps holds four resource ids: entries 0 and 1 belong to player 0, and entries
            // 2 and 3 to player 1. Each client picks its own pair and the opponent's pair from
            // them.
            ResourceTypeEnum tmpPalyerType = (ResourceTypeEnum)PvpConnectionController.MiningCamps[PvpConnectionController.PlayerNum == 0 ? 0 : 2];
            ResourceTypeEnum tmpPalyerType2 = (ResourceTypeEnum)PvpConnectionController.MiningCamps[PvpConnectionController.PlayerNum == 0 ? 1 : 3];
            ResourceTypeEnum tmpEnemyType = (ResourceTypeEnum)PvpConnectionController.MiningCamps[PvpConnectionController.PlayerNum == 0 ? 2 : 0];
            ResourceTypeEnum tmpEnemyType2 = (ResourceTypeEnum)PvpConnectionController.MiningCamps[PvpConnectionController.PlayerNum == 0 ? 3 : 1];


            // For each resource, the first production building listed for it is used.
            BuildingType type = BuildingType.GetProductionBuildingsByResource(ResourceType.ResourceTypes[tmpPalyerType])[0];
            BuildingType type2 = BuildingType.GetProductionBuildingsByResource(ResourceType.ResourceTypes[tmpPalyerType2])[0];
            BuildingType type3 = BuildingType.GetProductionBuildingsByResource(ResourceType.ResourceTypes[tmpEnemyType])[0];
            BuildingType type4 = BuildingType.GetProductionBuildingsByResource(ResourceType.ResourceTypes[tmpEnemyType2])[0];

            PlanetSector sectPlayer = Profiles.CurrentPlanet.GetSector(pIndex);
            PlanetSector sectEnemy = Profiles.CurrentPlanet.GetSector(eIndex);
            PlanetSector sectMPlayer = Profiles.CurrentPlanet.GetSector(mPlayerIndex);
            PlanetSector sectMEnemy = Profiles.CurrentPlanet.GetSector(mEnemyIndex);

            int playerLvl = 0;
            int playerLvl2 = 0;
            int enemyLvl = 0;
            int enemyLvl2 = 0;

            // Finds the level of each chosen production building on the player's real planet. A
            // buildingId of -1 marks an empty sector. When no sector matches, the level stays 0;
            // when several match, the last one wins.
            foreach (generated.com.albevex.orbix.messages.structures.Sector sect in PvpConnectionController.PlayerPlanet.sectors)
            {
                short b = sect.buildingId;
                if (b != -1)
                {
                    byte c = sect.categoryId;

                    int uniqueId = PlanetHelper.GetUniqueBuildingId(b, c);

                    if (uniqueId == type.BuildingTypeId)
                    {
                        playerLvl = sect.buildingLevel;
                    }

                    if (uniqueId == type2.BuildingTypeId)
                    {
                        playerLvl2 = sect.buildingLevel;
                    }
                }
            }

            foreach (generated.com.albevex.orbix.messages.structures.Sector sect in PvpConnectionController.EnemyPlanet.sectors)
            {
                short b = sect.buildingId;
                if (b != -1)
                {
                    byte c = sect.categoryId;

                    int uniqueId = PlanetHelper.GetUniqueBuildingId(b, c);

                    if (uniqueId == type3.BuildingTypeId)
                    {
                        enemyLvl = sect.buildingLevel;
                    }
                    if (uniqueId == type4.BuildingTypeId)
                    {
                        enemyLvl2 = sect.buildingLevel;
                    }
                }
            }

            // Wager battles put a gold storage holding the wagered amount on each side. The final
            // flag marks the enemy's storage.
            if (PvpConnectionController.BattleType == BattleType.WAGER_GOLD_100) // 100_GOLD_WAGER
            {
                PvpResourceManager.CreateStorage(1, sectPlayer, ResourceType.Gold, 100, false);
                PvpResourceManager.CreateStorage(1, sectEnemy, ResourceType.Gold, 100, true);
            }

            if (PvpConnectionController.BattleType == BattleType.WAGER_GOLD_1000) // 1000_GOLD_WAGER
            {
                PvpResourceManager.CreateStorage(2, sectPlayer, ResourceType.Gold, 1000, false);
                PvpResourceManager.CreateStorage(2, sectEnemy, ResourceType.Gold, 1000, true);
            }

            // In resource and bot battles, the four chosen sectors get production buildings at the
            // levels read from each player's planet.
            if (PvpConnectionController.BattleType == BattleType.RESOURCES || PvpConnectionController.BattleType == BattleType.VS_BOT) // RESOURCES
            {
                sectPlayer.ChangeObstacle(type.BuildingTypeId);
                sectMPlayer.ChangeObstacle(type2.BuildingTypeId);
                sectEnemy.ChangeObstacle(type3.BuildingTypeId);
                sectMEnemy.ChangeObstacle(type4.BuildingTypeId);

                sectPlayer.GetObstacle().GetGameObject().GetComponent<AttackCollectResources>().SetLevel(type.BuildingTypeId, playerLvl);
                sectMPlayer.GetObstacle().GetGameObject().GetComponent<AttackCollectResources>().SetLevel(type2.BuildingTypeId, playerLvl2);
                sectEnemy.GetObstacle().GetGameObject().GetComponent<AttackCollectResources>().SetLevel(type3.BuildingTypeId, enemyLvl);
                sectMEnemy.GetObstacle().GetGameObject().GetComponent<AttackCollectResources>().SetLevel(type4.BuildingTypeId, enemyLvl2);
            }

            Time.timeScale = 1f;
            // Between 4 and 7 island pairs are placed.
            int count = random.Next(4, 8);
            List<int> islandsIndices = new List<int>() { 6, 5, 4, 3, 2, 1, 0, 27, 26, 25, 24, 23, 22 };

            for (int i = 0; i < count; i++)
            {
                // Each pass reshuffles the remaining candidates with the shared generator and
                // takes the first one. It is then removed, so no sector is picked twice; 13
                // candidates is enough for the maximum of 7.
                islandsIndices = islandsIndices.OrderBy(x => random.Next()).ToList();

                int index = (int)Profiles.CurrentPlanet.NormalizeIndex(islandsIndices[0]);
                int index2 = (int)Profiles.CurrentPlanet.NormalizeIndex(14 + islandsIndices[0]);

                islandsIndices.RemoveAt(0);

                // index is on player 0's side and index2 is mirrored 14 sectors on. Player 1 swaps
                // them so its own islands sit on its own half.
                PlanetSector pSector = Profiles.CurrentPlanet.GetSector(PvpConnectionController.PlayerNum == 1 ? index2 : index);
                PlanetSector eSector = Profiles.CurrentPlanet.GetSector(PvpConnectionController.PlayerNum == 1 ? index : index2);
                // On either client, the island at index spawns before the one at index2, so both
                // clients use the same spawn order.
                if (PvpConnectionController.PlayerNum == 0)
                {

                    SpawnUnitManager.RealUseIsland(new IslandUseQueueStructure(pSector.transform.position, PvpConnectionController.PlayerIslandLvl, false, 0));
                    SpawnUnitManager.RealUseIsland(new IslandUseQueueStructure(eSector.transform.position, PvpConnectionController.EnemyIslandLvl, true, 0));
                }
                else
                {
                    SpawnUnitManager.RealUseIsland(new IslandUseQueueStructure(eSector.transform.position, PvpConnectionController.EnemyIslandLvl, true, 0));
                    SpawnUnitManager.RealUseIsland(new IslandUseQueueStructure(pSector.transform.position, PvpConnectionController.PlayerIslandLvl, false, 0));
                }
            }
        }

        /// <summary>
        /// Handles a server resend of a battle's full tact list. When a replay is playing, the
        /// queue and counter reset so every tact is replayed. Otherwise the status snapshots are
        /// sent again. Array position becomes the tact number, and only positions above oldTactNum
        /// are queued: with oldTactNum 3 and six tacts, positions 4 and 5 are queued.
        /// </summary>
        public void GetReconnectBattleTacts(BasicCommand cmd)
        {
            if (PvpConnectionController.IsPlayReplay)
            {
                packetCommandsData.Clear();
                oldTactNum = 0;
            }
            else
            {
                // Every stored snapshot is resent in order, so the server gets again any it may
                // have missed while disconnected.
                if (PvpConnection.IsConnected())
                {
                    for (int i = 0; i < statuses.Count; i++)
                    {
                        PvpConnection.Send(statuses[i], true);
                    }
                }
            }

            var actions = (cmd as generated.com.albevex.pvp.messages.battle.server.PvpBattleTacts).tacts;
            long battleId = (cmd as generated.com.albevex.pvp.messages.battle.server.PvpBattleTacts).battleId;

            for (int i = 0; i < actions.Length; i++)
            {
                if (i > oldTactNum)
                {
                    generated.com.albevex.pvp.messages.battle.server.PvpTact cmdLocal = new generated.com.albevex.pvp.messages.battle.server.PvpTact();
                    cmdLocal.battleId = battleId;
                    cmdLocal.pvpActions = actions[i].pvpActions;
                    cmdLocal.tactNum = i;

                    packetCommandsData.Add(cmdLocal);
                }
            }
        }

        public void SendTHLvl(int lvl)
        {
            byte[] data = ConvertToByteArray(0, lvl);
            PvpConnectionController.SendData(data, false);
        }

        public void SendStartBattle()
        {
            byte[] data = ConvertToByteArray(1);
            PvpConnectionController.SendData(data, false);
        }

        /// <summary>
        /// Each Send method packs an action code and its arguments with ConvertToByteArray.
        /// ForEnemy is passed on to SendData as its second argument.
        /// </summary>
        public void SendCreateBuilding(Vector2 pos, int layer, int id, int lvl, int weaponId, int weaponLvl, int useFrame, bool ForEnemy = false)
        {
            byte[] data = ConvertToByteArray(2, pos, layer, id, lvl, weaponId, weaponLvl, useFrame);
            PvpConnectionController.SendData(data, ForEnemy);
        }

        public void SendSpawnUnit(Vector2 pos, int id, int lvl, int useFrame, int count = 1, bool ForEnemy = false)
        {
            byte[] data = ConvertToByteArray(3, pos, id, lvl, useFrame, count);
            PvpConnectionController.SendData(data, ForEnemy);
        }

        public void SendUseSpell(Vector2 pos, int id, int lvl, int useFrame, bool ForEnemy = false)
        {
            byte[] data = ConvertToByteArray(4, pos, id, lvl, useFrame);
            PvpConnectionController.SendData(data, ForEnemy);
        }

        public void SendSpawnIsland(Vector2 pos, int lvl, int useFrame)
        {
            byte[] data = ConvertToByteArray(5, pos, lvl, useFrame);
            PvpConnectionController.SendData(data, false);
        }

        /// <summary>
        /// ConvertToByteArray writes no bool, so isEnemy is left out. The packet is the code,
        /// smileType and useFrame, 12 bytes in all.
        /// </summary>
        public void SendSpawnSmile(int smileType, bool isEnemy, int useFrame, bool ForEnemy = false)
        {
            byte[] data = ConvertToByteArray(6, smileType, isEnemy, useFrame);
            PvpConnectionController.SendData(data, ForEnemy);
        }


        void SetTHLvl(int lvl)
        {
        }

        void SpawnIsland(Vector2 pos, int lvl, int useFrame, bool isEnemy)
        {
            SpawnUnitManager.UseIsland(pos, lvl, isEnemy, useFrame);
        }

        void CreateEnemyBuilding(Vector2 pos, int layer, int id, int lvl, int weaponId, int weaponLvl, int useFrame, bool isEnemy)
        {
            SpawnUnitManager.UseDefenceBuilding(pos, layer, id, lvl, weaponId, weaponLvl, isEnemy, useFrame);
        }

        /// <summary>
        /// Looks up the unit's data for the given id and level before spawning it at the scheduled
        /// frame.
        /// </summary>
        void SpawnUnit(Vector2 pos, int id, int lvl, int useFrame, int count, bool isEnemy)
        {
            UnitData model = GameDataManager.GetUnit(id, lvl);
            SpawnUnitManager.UseUnit(model, pos, false, isEnemy, useFrame, count);
        }

        void SpawnSpell(Vector2 pos, int id, int lvl, int useFrame, bool isEnemy)
        {
            SpellData model = GameDataManager.GetSpell(id, lvl);
            SpawnUnitManager.UseSpell(model, pos, isEnemy, useFrame);
        }

        public void SpawnSmile(SmileType smileType, bool isEnemy, int useFrame)
        {
            SpawnUnitManager.UseSmile(smileType, isEnemy, useFrame);
        }

        /// <summary>
        /// Runs when an action with code 1 arrives, which is what SendStartBattle sends.
        /// </summary>
        void StartButtle()
        {
            RootModel.instance.rootContext.Attack.InitAtackState();
        }

        /// <summary>
        /// Puts time back to normal speed and marks the battle ended, which turns off stalling,
        /// catch-up and reconnect attempts.
        /// </summary>
        public void StopBattle()
        {
            Time.timeScale = 1f;
            endButtle = true;
        }

        /// <summary>
        /// Writes the action code as 4 bytes. A Vector2 becomes two 4-byte floats, x then y, and an
        /// int becomes 4 bytes. Values of any other type are skipped. For example, SendSpawnIsland
        /// produces 4 + 8 + 4 + 4 = 20 bytes. ReadCommand must read the fields at these same
        /// offsets.
        /// </summary>
        byte[] ConvertToByteArray(int id, params object[] parameters)
        {
            List<byte> res = new List<byte>();

            res.AddRange(BitConverter.GetBytes(id));

            foreach (object value in parameters)
            {
                if (value is Vector2)
                {
                    res.AddRange(BitConverter.GetBytes(((Vector2)value).x));
                    res.AddRange(BitConverter.GetBytes(((Vector2)value).y));
                }

                if (value is int)
                {
                    res.AddRange(BitConverter.GetBytes((int)value));
                }
            }

            return res.ToArray();
        }

        /// <summary>
        /// Decodes one packed action and applies it at useFrame. Each case first checks that the
        /// packet is long enough for the fields it reads and otherwise drops the action. The
        /// useFrame value packed by the sender is never read; the frame comes from the tact number.
        /// </summary>
        void ReadCommand(int tactNum, byte[] data, int playerNum, int useFrame)
        {
            if (data == null || data.Length < 4) return;

            int action = BitConverter.ToInt32(data, 0);

            int pNum = playerNum;
            // An action is the enemy's when its sender number differs from this client's
            // PlayerNum.
            bool isEnemy = !(pNum == PvpConnectionController.PlayerNum);

            switch (action)
            {
                case 0:
                    if (isEnemy && data.Length >= 8)
                    {
                        int thLvl = BitConverter.ToInt32(data, 4);
                        SetTHLvl(thLvl);
                    }
                    break;
                case 1:    // START
                    StartButtle();
                    break;
                case 2:   // CREATE BUILDING
                    // Layout: position at 4 and 8, then layer, id, level, weapon id and weapon
                    // level at 12 to 28. The sender's useFrame follows at 32.
                    if (data.Length < 32) break;
                    float bx = BitConverter.ToSingle(data, 4);
                    float by = BitConverter.ToSingle(data, 8);
                    int bLayer = BitConverter.ToInt32(data, 12);
                    int bId = BitConverter.ToInt32(data, 16);
                    int bLvl = BitConverter.ToInt32(data, 20);
                    int wBId = BitConverter.ToInt32(data, 24);
                    int wBLvl = BitConverter.ToInt32(data, 28);

                    CreateEnemyBuilding(new Vector2(bx, by), bLayer, bId, bLvl, wBId, wBLvl, useFrame, isEnemy);
                    break;
                case 3:   // SPAWN UNIT
                    // Layout: position at 4 and 8, id at 12, level at 16, the sender's useFrame at
                    // 20 and count at 24.
                    if (data.Length < 28) break;
                    float ux = BitConverter.ToSingle(data, 4);
                    float uy = BitConverter.ToSingle(data, 8);
                    int uId = BitConverter.ToInt32(data, 12);
                    int uLvl = BitConverter.ToInt32(data, 16);
                    int uCount = BitConverter.ToInt32(data, 24);

                    SpawnUnit(new Vector2(ux, uy), uId, uLvl, useFrame, uCount, isEnemy);
                    break;
                case 4:   // SPAWN SPELL
                    // Layout: position at 4 and 8, id at 12 and level at 16.
                    if (data.Length < 20) break;
                    float sx = BitConverter.ToSingle(data, 4);
                    float sy = BitConverter.ToSingle(data, 8);
                    int sId = BitConverter.ToInt32(data, 12);
                    int sLvl = BitConverter.ToInt32(data, 16);

                    SpawnSpell(new Vector2(sx, sy), sId, sLvl, useFrame, isEnemy);
                    break;
                case 5:   // SPAWN ISLAND
                    // Layout: position at 4 and 8, and island level at 12.
                    if (data.Length < 16) break;
                    float ix = BitConverter.ToSingle(data, 4);
                    float iy = BitConverter.ToSingle(data, 8);
                    int iLvl = BitConverter.ToInt32(data, 12);

                    SpawnIsland(new Vector2(ix, iy), iLvl, useFrame, isEnemy);
                    break;
                case 6: // SPAWN SMILE
                    // Only the smile type at offset 4 is read, since the isEnemy bool was never
                    // written.
                    if (data.Length < 8) break;
                    int stId = BitConverter.ToInt32(data, 4);
                    SmileType smileType = (SmileType)stId;

                    SpawnSmile(smileType, isEnemy, useFrame);
                    break;
            }
        }

        /// <summary>
        /// Applies every action in a tact. A tact's actions run two tacts plus 30 frames after the
        /// tact starts, so both clients reach that frame before acting.
        /// </summary>
        void ReadPacketCommands(generated.com.albevex.pvp.messages.battle.server.PvpTact data)
        {
            if ((data.tactNum - oldTactNum) == 1)
            {
                oldTactNum = data.tactNum;
            }

            foreach (generated.com.albevex.pvp.messages.battle.client.PvpActionStructure cmd in data.pvpActions)
            {
                // With pingPeriod 25, tact 3 gives (3 + 2) * 25 + 30 = 155.
                ReadCommand(data.tactNum, cmd.actions, cmd.playerNum, ((data.tactNum + 2) * pingPeriod) + 30);
            }
        }

        /// <summary>
        /// Queues a received tact and raises maxLag to match it. If the local frame count is now
        /// below maxLag, a stall set by FixedUpdate is lifted.
        /// </summary>
        void OnTact(generated.com.albevex.pvp.messages.battle.server.PvpTact tact)
        {
            if ((tact.tactNum - oldTactNum) == 1)
            {
                oldTactNum = tact.tactNum;
            }

            packetCommandsData.Add(tact);

            // This must come before the frame check below, so that the check compares against the
            // raised limit.
            SetMaxLag(tact.tactNum);

            // если наши фреймы догнали задержку
            if (SpawnUnitManager.FixedUpdateCount < maxLag)
            {
                stop = false;
                Time.timeScale = 1f;
            }
        }

        /// <summary>
        /// Wraps a single live action in a tact and sends it through the same queue as server
        /// tacts. Replays ignore these.
        /// </summary>
        void OnAction(BasicCommand cmd)
        {
            if (PvpConnectionController.IsPlayReplay) return;
            generated.com.albevex.pvp.messages.battle.client.PvpAction action = cmd as generated.com.albevex.pvp.messages.battle.client.PvpAction;
            generated.com.albevex.pvp.messages.battle.server.PvpTact tact = new generated.com.albevex.pvp.messages.battle.server.PvpTact();
            tact.pvpActions = new generated.com.albevex.pvp.messages.battle.client.PvpActionStructure[] { action.actionStructure };

            OnTact(tact);
        }

        /// <summary>
        /// Allows the simulation to run up to one frame before the tact's actions are due. With
        /// pingPeriod 25 and tact 3 this is 5 * 25 + 29 = 154, just before frame 155. The value
        /// never goes down.
        /// </summary>
        void SetMaxLag(int tactNum)
        {
            int newTime = ((tactNum + 2) * pingPeriod) + 30 - 1;
            if (newTime > maxLag) maxLag = newTime;
        }

        /// <summary>
        /// Starts the attack scripts of the town halls in sectors 0 and 14. Both buildings are cast
        /// to ITownHallBuilding. The tutorial is notified if it is running.
        /// </summary>
        void PlayAttackTownHall()
        {
            if (!endButtle)
            {
                IBuilding pF = Profiles.CurrentPlanet.GetSector(0).GetBuilding();
                IBuilding pE = Profiles.CurrentPlanet.GetSector(14).GetBuilding();


                ((ITownHallBuilding)pE).InitAttackScript();
                ((ITownHallBuilding)pF).InitAttackScript();

                if (TutorialController.IsActive)
                {
                    TutorialController.OnBuildingPlayAttackTownHall();
                }
            }
        }

        /// <summary>
        /// Runs the lockstep loop once per fixed step. In order, it ends catch-up, stalls at
        /// maxLag, applies due tacts, and then adjusts the speed for any tacts still ahead.
        /// </summary>
        public void FixedUpdate()
        {
            // Once the battle has ended, timeScale keeps being set back to 1 even if catch-up had
            // raised it.
            if (endButtle && UnityEngine.Time.timeScale != 1f)
            {
                UnityEngine.Time.timeScale = 1f;
            }

            // Runs only for a live PvP attack that is not a replay and not paused.
            if (Profiles == null || !Profiles.IsPvpPlanet()) return;

            if (GameManager == null || GameManager.GetCurrentState() != GameState.Attack) return;
            if (ReplayManager == null || ReplayManager.IsPlayReplay) return;

            if (PvpConnectionController.IsPauseBattle) return;

            // Counts down the catch-up frames. At zero, normal speed returns.
            if (force && !PvpConnectionController.IsPlayReplay)
            {
                lostFrame--;
                if (lostFrame <= 0)
                {
                    force = false;
                    UnityEngine.Time.timeScale = 1f;
                    lostFrame = 0;
                    UnityEngine.Debug.Log("normal time frame =" + this.SpawnUnitManager.FixedUpdateCount);
                }
            }


            if (!stop)
            {

                // Town hall attacks begin at fixed frame 10.
                if (this.SpawnUnitManager.FixedUpdateCount == 10)
                {
                    PlayAttackTownHall();
                }

                // Frame 0 also matches, so a snapshot is taken at the start and then every 500
                // frames. Each one is stored for resending on reconnect.
                if (!endButtle && SpawnUnitManager.FixedUpdateCount % 500 == 0)
                {
                    statuses.Add(AttackManager.GetBattleStatus(false));
                    PvpConnection.Send(statuses[statuses.Count - 1], true);
                }

                // The local frame has reached the last frame the received tacts allow. Time
                // freezes, and this step does nothing more until OnTact lifts the stall.
                if (!PvpConnectionController.IsPlayReplay && isSendMessages && this.SpawnUnitManager.FixedUpdateCount >= maxLag)
                {
                    UnityEngine.Time.timeScale = 0f;
                    stop = true;
                    UnityEngine.Debug.Log("Stop frame = " + SpawnUnitManager.FixedUpdateCount + " maxLag = " + maxLag);
                    return;
                }

                int newMaxLag = 0;
                // если есть данные с сервера
                if (packetCommandsData.Count > 0)
                {
                    // Walks backwards so RemoveAt does not shift entries that have not been
                    // visited yet. Tacts that are due are applied and removed. Later ones only
                    // record the highest tact number.
                    for (int i = packetCommandsData.Count - 1; i >= 0; i--)
                    {
                        generated.com.albevex.pvp.messages.battle.server.PvpTact data = packetCommandsData[i];
                        if (data.tactNum <= GetCurrentTact())
                        {
                            ReadPacketCommands(data);
                            packetCommandsData.RemoveAt(i);
                        }
                        else
                        {
                            if (newMaxLag < data.tactNum) // ищем самую максимальную догонку
                            { 
                                newMaxLag = data.tactNum;
                            }
                        }
                    }

                    // Some tacts are still ahead, so time speeds up to reach the newest one. For
                    // example, at tact 4 with tact 10 queued, delta is 6, lostFrame is 150 and the
                    // speed is 2x.
                    if (packetCommandsData.Count > 0)
                    {
                        int delta = newMaxLag - GetCurrentTact();

                        lostFrame = (delta * pingPeriod);
                        ChangeTime(delta);

                        force = true;
                    }
                }

                // A recovery ends on the first step where time runs at normal speed. Until then,
                // the speed keeps following how far behind the newest queued tact the clock is.
                if (PvpConnectionController.IsRecoveryBattle && Time.timeScale == 1f)
                {
                    PvpConnectionController.EndRecoveryBattle();
                }
                else
                {
                    if (PvpConnectionController.IsRecoveryBattle)
                    {
                        int delta = newMaxLag - GetCurrentTact();
                        ChangeTime(delta);
                    }
                }
            }
        }

        /// <summary>
        /// Picks a speed from how many tacts behind the clock is. The value of delta * 2 must
        /// exceed 15, 30, 60 or 120 for 4x, 8x, 16x or 32x, and anything lower gets 2x. For
        /// example, a delta of 10 gives 20, which means 4x.
        /// </summary>
        void ChangeTime(int delta)
        {
            if (PvpConnectionController.IsPlayReplay) return;

            Time.timeScale = 2f;
            if ((delta * 2) > 15)
            {
                Time.timeScale = 4f;
            }
            if ((delta * 2) > 30)
            {
                Time.timeScale = 8f;
            }
            if ((delta * 2) > 60)
            {
                Time.timeScale = 16f;
            }
            if ((delta * 2) > 120)
            {
                Time.timeScale = 32f;
            }
        }

        /// <summary>
        /// Rendered frame of the last reconnect attempt. Starting at -1 allows the first attempt
        /// from frame 100 on.
        /// </summary>
        int lastframeReconnect = -1;

        /// <summary>
        /// Runs once per rendered frame. During a controller replay it changes the playback speed;
        /// otherwise it reconnects a dropped connection.
        /// </summary>
        public void Update()
        {
            if (endButtle) return;
            if (Profiles == null || !Profiles.IsPvpPlanet()) return;

            if (GameManager == null || GameManager.GetCurrentState() != GameState.Attack) return;
            if (ReplayManager == null || ReplayManager.IsPlayReplay) return;

            // Keys 1, 2 and 3 set the replay speed to 1x, 4x and 16x.
            if (PvpConnectionController.IsPlayReplay)
            {
                if (Input.GetKeyUp(KeyCode.Alpha1))
                {
                    Time.timeScale = 1f;
                }
                if (Input.GetKeyUp(KeyCode.Alpha2))
                {
                    Time.timeScale = 4f;
                }
                if (Input.GetKeyUp(KeyCode.Alpha3))
                {
                    Time.timeScale = 16f;
                }
                return;
            }

            // While the connection is down, a reconnect is tried at most once every 100 rendered
            // frames, so requests do not go out every frame.
            if ((Time.frameCount - lastframeReconnect) > 100 && !PvpConnection.IsConnected())
            {
                UnityEngine.Debug.Log("RECONNECT! " + this.SpawnUnitManager.FixedUpdateCount);
                GameManager.PVPBattleReconnect(PvpConnectionController.BattleId, false);
                lastframeReconnect = Time.frameCount;
            }
        }

        /// <summary>
        /// Both operands are ints, so the division truncates before Mathf.Round sees the value.
        /// With pingPeriod 25, frame 49 is tact 1 and frame 50 is tact 2.
        /// </summary>
        int GetCurrentTact()
        {
            return (int)Mathf.Round(this.SpawnUnitManager.FixedUpdateCount / pingPeriod);
        }

        /// <summary>
        /// Turns off the maxLag stall and resumes normal speed, so the simulation no longer waits
        /// for tacts.
        /// </summary>
        void EndSendMessages()
        {
            isSendMessages = false;
            Time.timeScale = 1f;
            stop = false;
        }
    }
}
