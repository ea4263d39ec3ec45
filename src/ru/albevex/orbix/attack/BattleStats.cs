/*
 * Collects one attack's results and reports them to the server. OnInject subscribes two handlers:
 * each game state change resets the per-battle data and captures the planet's starting building
 * HP, and the end of a battle builds and sends the report. During the battle, WriteBuildingDamage,
 * WriteKillBuilding and WriteLoot accumulate damage, destroyed HP, stars and loot, and the Stars,
 * DamagePercent, CupsEarned and ChestTypeId setters raise change callbacks. The message type
 * depends on mission, PVE or PVP mode. Server responses update cups and chest type, or award gems
 * and experience.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ru.albevex.orbix.network;
using ru.albevex.orbix.settings;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.model;
using generated.com.albevex.orbix.messages.pvp;
using generated.com.albevex.orbix.messages.structures;
using Assets.Common.Extensions;
using ru.albevex.orbix.test;
using generated.com.albevex.orbix.messages.mission;
using ru.albevex.orbix.world.model.buildings;
using Albevex.Serialization;

namespace ru.albevex.orbix.attack {

    public class BattleStats : IBattleStats, IoC.IInitialize {

        /// <summary>
        /// Damage per enemy building, never above that building's HP once WriteBuildingDamage
        /// returns.
        /// </summary>
        private readonly Dictionary<IBuilding, float> buildingDamage = new Dictionary<IBuilding, float>();
        private float damagePercent;
        private int stars;
        private bool isKillTownHall;

        /// <summary>
        /// HP of destroyed buildings and HP of all buildings at the start; their ratio is
        /// DamagePercent.
        /// </summary>
        private int killBuildingsHP;
        private int startBuildingsHP;

        private ResourceMap lootMap = new ResourceMap();
        private int cupsEarned;
        private int chestTypeId;
        /// <summary>
        /// Battle id of the last sent report, -1 until the first send.
        /// </summary>
        private long lastSentStatBattleId = -1;

        [IoC.Inject]
        public IGameManager GameManager { get;  set; }

        [IoC.Inject]
        public world.model.IProfiles Profiles { get; set; }

        [IoC.Inject]
        public world.common.IGameDataManager GameDataManager { get; set; }

        [IoC.Inject]
        public IAttackManager AttackManager { get; set; }

        [IoC.Inject]
        public network.IConnection MainConnection { get; set; }

        [IoC.Inject]
        public world.managers.IEnemyProfileManager EnemyProfileManager { get; set; }

        [IoC.Inject]
        public world.managers.ICooldownManager CooldownManager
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
        public IReplayManager ReplayManager
        {
            protected get;
            set;
        }

        [IoC.Inject]
        public world.managers.IUserProfileManager UserProfileManager { private get; set; }

        [IoC.Inject]
        public world.managers.IPvpStreamManager PvpStreamManager { private get; set; }

        [IoC.Inject]
        public network.Soket.IPvpConnectionController PvpConnectionController { private get; set; }

        /// <summary>
        /// Each of these is raised by the matching property setter.
        /// </summary>
        public Action<float> OnChangeDamagePercent { get; set; }
        public Action<int> OnChangeStars { get; set; }
        public Action<int> OnChangeCupsEarned { get; set; }
        public Action<int> OnChangeChestTypeId { get; set; }
        public Action<int> OnAwardedGems { get; set; }

        /// <summary>
        /// GameManager and AttackManager must already be injected, because both are dereferenced
        /// here.
        /// </summary>
        public void OnInject() {
            GameManager.OnGameStateChanged += OnGameStateChanged;
            this.AttackManager.OnBattleEnded += this.SendAttackResult;
        }

        public int GetKillBuildingsHP() {
            return killBuildingsHP;
        }

        public int GetDamageBuilding() {
            // Each value is truncated before summing, so 10.7 and 5.6 give 15, not 16.
            return buildingDamage.Sum(b => (int)b.Value);
        }

        public int GetStartBuildingsHP() {
            return startBuildingsHP;
        }

        void OnGameStateChanged(GameState state)
        {
			buildingDamage.Clear();
			lootMap = new ResourceMap();

            // Without a current profile and planet, the previous starting HP is kept.
            if (Profiles.CurrentProfile != null && Profiles.CurrentPlanet != null)
                startBuildingsHP = Profiles.CurrentPlanet.GetBuildingsHP();
            killBuildingsHP = 0;
            Stars = 0;
			DamagePercent = 0;
			isKillTownHall = false;
            // These are fresh collections, so references handed out earlier keep the previous
            // battle's data.
            ExpendedUnits = new Dictionary<int, int>();
            DroppedUnits = new List<UnitDrop>();
            SpellUsed = new List<generated.com.albevex.orbix.messages.structures.SpellUse>();
            DidAttackerUseClanBuilding = false;
		}

        void SendAttackResult()
        {

            // Replays send nothing and do not call OnEndRecord.
            if (ReplayManager.IsPlayReplay)
                return;

            ReplayManager.OnEndRecord();

            // OnEndRecord has already run at this point, so it runs even when the None state skips
            // sending.
            if (GameManager.GetCurrentState() == GameState.None)
                return;

            lastSentStatBattleId = this.GameManager.GetBattleId();

            var statBD = new List<BuildingDamage>();

            var building = GetBuildingsDamage();
            foreach (var kvp in building) {

                var key = kvp.Key;
                var value = kvp.Value;

                var planetSector = key.ParentSector;
                
				// Each damaged building is identified by its parent sector's id and layer, with
				// the layer narrowed to a byte.
				statBD.Add(new BuildingDamage{damage = value, layer = (byte) planetSector.GetSectorLayerType(), sectorId = planetSector.GetId()});
			}

            var listUnitDrops = new List<UnitDrop>();

            if (!Settings.IS_EDIT_MODE) {
                // Each count expands into that many drops: ExpendedUnits {3: 2} yields two
                // UnitDrop entries of type 3.
                foreach (var kvp in ExpendedUnits) {
                    for (int i = 0; i < kvp.Value; i++)
                        listUnitDrops.Add(new UnitDrop {unitTypeId = (byte) kvp.Key});
                }
            }

            if (DidAttackerUseClanBuilding) {
                var clanCastle = (IClanCastleBuillding)Profiles.UserPlanet.GetBuilding(BuildingType.ClanCastle);
                foreach (var unitTypeId in clanCastle.Units) {
                    listUnitDrops.Add(new UnitDrop{unitTypeId = (byte)unitTypeId});
                }
            }
            
            // Missions take priority. Other non-PVP battles send the PVE message only when
            // PVE_MODE is set and IsPVPById is false, and the PVP message otherwise. Live PVP
            // instead stops the stream and calls SendEndBattle on the PVP connection.
            if (AttackManager.IsMissions) {
                SendAttackResultMission(statBD);

            } else if (!AttackManager.IsPVP) {
                if (Settings.PVE_MODE && !AttackManager.IsPVPById) {
                    SendAttackResultPVE(statBD);
                } else {
                    SendAttackResultPVP(statBD);
                }
            } else {
                PvpStreamManager.StopBattle();
                PvpConnectionController.SendEndBattle();
            }

        }

        private void SendAttackResultPVE(List<BuildingDamage> buildingDamage) {
            // Only a response of the expected type with status 0 updates cups and chest type,
            // which raises their callbacks.
            MainConnection.SendMessage(new AttackResultPVE {
                attackResult = new AttackResultPVPStructure {
                    seed = AttackManager.AttackRandom.GetSeed(),
                    battleId = GameManager.GetBattleId(),
                    duration = (int) AttackManager.GetDurationAttackSec(),
                    enemyCups = EnemyProfileManager.GetCups(),
                    starsCount = (byte) Stars,
                    buildingDamages = buildingDamage.ToArray(),
                    unitDrops = ReplayManager.GetUnitDrop(),
                    defenderUsed = AttackManager.GetUnitsClanCastleDefenderUse(),
                    spellUsed = ReplayManager.GetSpellUse(),
                    endBattleFrame = SpawnUnitManager.FixedUpdateCount
                }
            },
            cmd => {
                var response = cmd as AttackResultPVPResponse;
                if (response != null && response.status == 0) {
                    CupsEarned = response.cups;
                    ChestTypeId = response.chestTypeId;
                }
            });
        }

        private void SendAttackResultPVP(List<BuildingDamage> buildingDamage) {
            // Same structure and response handling as the PVE report; only the message type
            // differs.
            MainConnection.SendMessage(new AttackResultPVP {
                attackResult = new AttackResultPVPStructure {
                    seed = AttackManager.AttackRandom.GetSeed(),
                    battleId = GameManager.GetBattleId(),
                    duration = (int) AttackManager.GetDurationAttackSec(),
                    enemyCups = EnemyProfileManager.GetCups(),
                    starsCount = (byte) Stars,
                    buildingDamages = buildingDamage.ToArray(),
                    unitDrops = ReplayManager.GetUnitDrop(),
                    defenderUsed = AttackManager.GetUnitsClanCastleDefenderUse(),
                    spellUsed = ReplayManager.GetSpellUse(),
                    endBattleFrame = SpawnUnitManager.FixedUpdateCount
                }
            },
            cmd => {
                var response = cmd as AttackResultPVPResponse;
                if (response != null && response.status == 0) {
                    CupsEarned = response.cups;
                    ChestTypeId = response.chestTypeId;
                }
            });
        }

        /// <summary>
        /// Carries missionId and no defenderUsed, and reads its response as
        /// AttackResultMissionResponse.
        /// </summary>
        private void SendAttackResultMission(List<BuildingDamage> buildingDamage) {
            MainConnection.SendMessage(new AttackResultMission {
                attackResult = new AttackResultPVPStructure {
                    seed = AttackManager.AttackRandom.GetSeed(),
                    battleId = GameManager.GetBattleId(),
                    buildingDamages = buildingDamage.ToArray(),
                    unitDrops = ReplayManager.GetUnitDrop(),
                    starsCount = (byte) Stars,
                    duration = (int)AttackManager.GetDurationAttackSec(),
                    enemyCups = EnemyProfileManager.GetCups(),
                    spellUsed = ReplayManager.GetSpellUse(),
                    endBattleFrame = SpawnUnitManager.FixedUpdateCount
                },
                missionId = GameManager.MissionId
            },
            cmd => {
                var response = cmd as AttackResultMissionResponse;
                if (response != null && response.status == 0) {
                    // Award kind 1 goes to OnAwardedGems and kind 2 to AddExperience without
                    // notification; other kinds are ignored.
                    foreach (var awardStructure in response.awards) {
                        if (awardStructure.awardKind == 1) {
                            OnAwardedGems.TryCall(awardStructure.count);
                        }
                        if (awardStructure.awardKind == 2) {
                            UserProfileManager.AddExperience(awardStructure.count, withNotification: false);
                        }
                    }
                }
            });
        }

        public bool Victory {
            get {
                // Compares the damage dealt to each town hall in percent: an enemy life of 0.4
                // gives 60 and a player life of 0.7 gives 30, so 60 > 30 is a victory; equal
                // values are not.
                var ctx = RootModel.instance.rootContext.AttackPVP;
                var lifePercent = (1f - ctx.PlayerTHLifePCT)*100f;
                var thLife = (1f - ctx.EnemyTHLifePCT)*100f;

                return thLife > lifePercent;
            }
        }

        public int Stars
        {
            get { return stars; }
            // Unlike the other setters, this one raises the callback before storing, so a handler
            // that reads Stars sees the old value.
            private set {
                OnChangeStars.TryCall(value);
                stars = value;
            }
        }

        public float DamagePercent
        {
            get { return damagePercent; }
            private set
            {
                damagePercent = value;
                OnChangeDamagePercent.TryCall(value);
            }
        }

        public bool DidAttackerUseClanBuilding { get; set; }
        public bool DidDefenderUseClanBuilding { get; set; }

        public int CupsEarned {
            get { return cupsEarned; }
            private set {
                cupsEarned = value;
                OnChangeCupsEarned.TryCall(value);
            }
        }

        public int ChestTypeId {
            get { return chestTypeId; }
            private set {
                chestTypeId = value;
                OnChangeChestTypeId.TryCall(value);
            }
        }

        /// <summary>
        /// lootMap is replaced on each state change, so a map read earlier stops receiving loot.
        /// </summary>
        public ResourceMap ResourcesEarned
        {
            get { return lootMap; }
        }

        public Dictionary<int, int> ExpendedUnits { get; private set; } = new Dictionary<int, int>();

        public List<UnitDrop> DroppedUnits { get; private set; } = new List<UnitDrop>();

        public List<generated.com.albevex.orbix.messages.structures.SpellUse> SpellUsed { get; private set; } = new List<generated.com.albevex.orbix.messages.structures.SpellUse>();

        /// <summary>
        /// A town-hall kill adds one star. A victory adds one more while Stars is 0 without the
        /// town hall, or 1 with it. Destroying all starting HP sets three stars.
        /// </summary>
        public void WriteKillBuilding(IBuilding building) {
            killBuildingsHP += building.GetHP();
            DamagePercent = (float)killBuildingsHP/(float)startBuildingsHP;
            if (building is TownhallBuilding)
            {
                isKillTownHall = true;
                Stars += 1;
            }

            // Example: a victory with a non-town-hall kill makes Stars 1. A later town-hall kill
            // makes it 2 through the town-hall increment, and this rule then adds nothing because
            // Stars is no longer 1.
            if ((!isKillTownHall && Stars == 0 && Victory) || (isKillTownHall && Stars == 1 && Victory))
                Stars++;

            if (DamagePercent >= 1)
                Stars = 3;
        }

        public void WriteBuildingDamage(IBuilding building, float damage) {
            // Only enemy buildings count. A new entry needs positive damage, and an existing entry
            // grows only when the added damage raises it.
            if (!building.IsEnemy) {
                return;
            }

            if (buildingDamage.ContainsKey(building)) {
                var dmg = buildingDamage[building];
                var wholeDamage = dmg + damage;
                if (dmg < wholeDamage) {
                    buildingDamage[building] = wholeDamage;
                }
            }
            else if (damage > 0) {
                buildingDamage[building] = damage;
            }

            // The total is capped at current HP: with HP 100, a stored 90 plus 30 becomes 120 and
            // is cut to 100.
            if (buildingDamage.ContainsKey(building) && buildingDamage[building] > building.GetHP())
            {
                buildingDamage[building] = building.GetHP();
            }
        }

        public void WriteLoot(ResourceType resType, int count) {
            // Adds to an existing resource total or starts a new one.
            if (lootMap.ContainsKey(resType)) {
                lootMap[resType] += count;
            }
            else {
                lootMap[resType] = count;
            }
        }

        public Dictionary<IBuilding, float> GetBuildingsDamage() {
            // Returns the live dictionary, so callers see later updates and any change they make.
            return buildingDamage;
        }
    }
}
