/*
 * Runs one attack session through injected services. It tracks battle flags, the attack timer,
 * mana ticks, per-spell cast counts, loot totals and clan castle units, and it reports battle
 * status for PVP. OnInject must run first, since it creates AttackRandom and hooks planet loading
 * and the OnBattleBegan and OnBattleEnded handlers. InitBattle then starts the countdown and a
 * two-second poll that calls CheckEndBattle. Each poll either fires OnBattleEnded, whose handler
 * removes the attack timer and sets IsBattleEnd, or schedules the next poll. OnBeforePlanetLoaded
 * clears those timers and the position cache between planets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Common.Extensions;
using generated.com.albevex.orbix.messages.structures;
using generated.com.albevex.pvp.messages.battle.client;
using Albevex.Common;
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.network.Soket;
using ru.albevex.orbix.test;
using ru.albevex.orbix.world;
using ru.albevex.orbix.world.BuildingHints;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.world.model.buildings;
using src.Interfaces;

using IoC;
using ru.albevex.orbix.world.managers;


using UnityEngine;

using Task = System.Threading.Tasks.Task;

namespace ru.albevex.orbix.attack
{
    public class AttackManager : IAttackManager, IInitialize
    {
        /// <summary>
        /// Cup counts stored by SetCupsResult and returned unchanged by GetDefeatCups and
        /// GetWinCups.
        /// </summary>
        private int resultDefeatCups;

        private int resultWinCups;

        private ru.albevex.orbix.world.common.AttackStateEnum _AttackState;

        [Inject]
        public IProfiles Profiles { private get; set; }

        [Inject]
        public IGameDataManager GameDataManager { protected get; set; }

        [Inject]
        public IUserProfileManager UserProfileManager { protected get; set; }

        [Inject]
        public IGameManager GameManager { protected get; set; }

        [Inject]
        public ICooldownManager CooldownManager { protected get; set; }

        [Inject]
        public IBattleStats BattleStats { protected get; set; }

        [Inject]
        public IHintsController HintsController { protected get; set; }

        [Inject]
        public ISpawnUnitManager SpawnUnitManager { protected get; set; }

        [Inject]
        public IReplayManager ReplayManager { protected get; set; }

        [Inject]
        public IAttackCacheManager AttackCacheManager { protected get; set; }

        [Inject]
        public ISectorUIManager SectorUIManager { protected get; set; }

        [Inject]
        public IBattleDeckManager BattleDeckManager { protected get; set; }

        [Inject]
        public ITargetManager TargetManager { protected get; set; }

        [Inject]
        public ITestLogger TestLogger { protected get; set; }

        [Inject]
        public IManaGeneratorManager ManaGeneratorManager { protected get; set; }

        [Inject]
        public IAttackTerrainManager AttackTerrainManager { private get; set; }

        [Inject]
        public IPvpConnectionController PvpConnectionController { protected get; set; }

        public System.Action OnBattleBegan { get; set; }

        public System.Action OnBattleEnded { get; set; }

        public System.Action<int, float> OnSpellCooldownStart { get; set; }

        public System.Action<int> OnManaCountChanged { get; set; }

        public System.Action<int> OnChestCountChanged { get; set; }

        public System.Action<Vector3> OnBuildingDestroyedWithPos { get; set; }

        public System.Action<Vector3> OnChesDestroyedWithPos { get; set; }

        /// <summary>
        /// Shortcuts to singletons; they are read again on every access rather than cached.
        /// </summary>
        protected MainMenuController mmController => MainMenuController.Instance;

        protected RootContext rootContext => RootModel.instance.rootContext;

        public ru.albevex.orbix.world.common.AttackStateEnum AttackState
        {
            get { return _AttackState; }
            set { _AttackState = value; }
        }

        public bool IsInAttack { get; set; }

        public bool IsBattleEnd { get; set; }

        public bool IsMissions { get; set; }

        public bool IsPVPById { get; set; }

        public bool IsPVP { get; set; }

        public int BossId { get; set; }

        public AttackRandom AttackRandom { get; set; }

        /// <summary>
        /// Polling item that calls CheckEndBattle; every poll that does not end the battle replaces
        /// it with a new item.
        /// </summary>
        private ru.albevex.orbix.world.managers.ICooldownItem checkEndBattle;

        /// <summary>
        /// Timer for the whole attack; its progress and time left drive the end check and the
        /// mana-doubling check in CheckEndBattle.
        /// </summary>
        private ru.albevex.orbix.world.managers.ICooldownItem attackCooldownItem;

        /// <summary>
        /// Set from the attack timer's duration by its callback and reset to 0 before each planet
        /// load; GetDurationAttackSec returns it.
        /// </summary>
        private float attackDuration;

        private Vector2 clanCastleDropPosition;

        /// <summary>
        /// For each spell type id, the number of casts plus one. InitBattle seeds every known spell
        /// at 1, and GetCurrentManaCost reads the count.
        /// </summary>
        private Dictionary<int, int> spellCastedCount = new Dictionary<int, int>();

        public bool IsUseClanCastleUnits { get; set; }

        /// <summary>
        /// Clan castle unit type ids, collected as bytes for DefenderUse when an attack planet
        /// loads.
        /// </summary>
        private readonly List<byte> unitsClanCastleDefenderUse = new List<byte>();

        /// <summary>
        /// Reports clan castle units only while IsUseClanCastleUnits is set and returns an empty
        /// array otherwise; each entry gets frame 0.
        /// </summary>
        public DefenderUse[] GetUnitsClanCastleDefenderUse()
        {
            if (IsUseClanCastleUnits)
            {
                var defenderUse = new DefenderUse[unitsClanCastleDefenderUse.Count];
                for (var nIt = 0; nIt < unitsClanCastleDefenderUse.Count; nIt++)
                {
                    defenderUse[nIt] =
                        new DefenderUse
                        {
                            unitTypeId = unitsClanCastleDefenderUse[nIt],
                            frame = 0
                        };
                }

                return defenderUse;
            }

            return new DefenderUse[0];
        }

        /// <summary>
        /// Counter behind GetUnitUniqueId. InitBattle resets it to 0, so the ids in one battle run
        /// 0, 1, 2 and so on.
        /// </summary>
        private int nextUnitId;

        /// <summary>
        /// Loot totals per resource type for the local player and the enemy. ClearLootResource
        /// seeds every type with 0, and AddLootResource relies on those keys, because += on a
        /// missing key throws KeyNotFoundException.
        /// </summary>
        Dictionary<ResourceType, int> PlayerLootResources = new Dictionary<ResourceType, int>();

        Dictionary<ResourceType, int> EnemyLootResources = new Dictionary<ResourceType, int>();

        public int GetUnitUniqueId()
        {
            return this.nextUnitId++;
        }


        public void OnInject()
        {
            // Created here because InitBattle calls Init on it, so OnInject must run before the
            // first battle.
            this.AttackRandom = new AttackRandom(this.TestLogger);

            GameManager.OnBeforePlanetLoaded +=
                this.OnBeforePlanetLoaded;

            GameManager.OnAfterPlanetLoaded +=
                new System.Action(
                    this.OnAfterPlanetLoaded);

            // The handlers below run whenever OnBattleEnded or OnBattleBegan is invoked, along
            // with any other subscribers to the same delegates.
            this.IsBattleEnd = false;
            // Ending removes the attack timer and sets IsBattleEnd, which makes every later
            // CheckEndBattle poll return at once and stop rescheduling.
            this.OnBattleEnded += () =>
                {
                    this.CooldownManager.RemoveCooldown(this.attackCooldownItem);
                    this.IsInAttack = false;
                    this.IsBattleEnd = true;
                };
            // Beginning resets the mana multiplier and clears IsBattleEnd, so polls in the new
            // battle are evaluated again.
            this.OnBattleBegan += () =>
                {
                    this.manaMultiplicator = 1;
                    this.IsBattleEnd = false;
                };
        }

        public float GetDurationAttackSec()
        {
            return this.attackDuration;
        }

        /// <summary>
        /// Removes the polling item and, if there is one, the attack timer; it nulls the timer so a
        /// second call does not remove it again.
        /// </summary>
        void ClearCooldowns()
        {
            this.CooldownManager.RemoveCooldown(this.checkEndBattle);
            if (this.attackCooldownItem != null)
            {
                this.CooldownManager.RemoveCooldown(this.attackCooldownItem);
                this.attackCooldownItem = null;
            }
        }

        private void OnAfterPlanetLoaded()
        {
            // Only loads in the attack state rebuild the clan castle list; loads in other states
            // leave the list and IsUseClanCastleUnits as they were.
            if (GameManager.GetCurrentState() == ru.albevex.orbix.world.common.GameState.Attack)
            {
                // The flag starts false for every attack planet, so clan castle units are reported
                // only after something sets it again.
                IsUseClanCastleUnits = false;
                unitsClanCastleDefenderUse.Clear();

                var clanCastle = Profiles.CurrentPlanet.GetBuilding(BuildingType.ClanCastle) as IClanCastleBuillding;
                if (clanCastle != null)
                {
                    foreach (var unit in clanCastle.Units)
                    {
                        // Entries equal to 4 are left out; every other entry is narrowed to a
                        // byte.
                        if (unit == 4)
                        {
                            continue;
                        }

                        unitsClanCastleDefenderUse.Add((byte) unit);
                    }
                }
            }
        }
        
        private void OnBeforePlanetLoaded()
        {
            // Runs before the new planet replaces the old one, so timers and cached attack
            // positions from the previous battle cannot reach it.
            this.ClearCooldowns();
            this.AttackCacheManager.ClearPositionsForAttack();
            this.attackDuration = 0;
        }

        public void InitBattle()
        {
            this.IsInAttack = true;
            nextUnitId = 0;
            // While a replay plays, the generator is left as it is; otherwise every battle starts
            // from seed 1, so the same actions give the same random values.
            if (!this.ReplayManager.IsPlayReplay)
                this.AttackRandom.Init(1);
                
            // Its handler clears IsBattleEnd and resets the mana multiplier; if IsBattleEnd stayed
            // true from the last battle, CheckEndBattle would return at once and polling would
            // stop.
            this.OnBattleBegan.TryCall();

            StartGenerateMana();

            var duration = this.GetAttackCountdownSec();

            // When the countdown runs out, its end callback runs CheckEndBattle, which finds
            // GetPCT at 1 or more and ends the battle; the other callback copies the timer's
            // duration into attackDuration.
            this.attackCooldownItem = this.CooldownManager.AddCooldown(
                duration,
                () =>
                {
                    this.attackDuration = this.attackCooldownItem.GetDuration();
                },
                this.CheckEndBattle
            );
            //проверку на окончание атаки в любом случае запускаем каждые 2 секунды 
            this.checkEndBattle = this.CooldownManager.AddCooldown(
                2f,
                null,
                this.CheckEndBattle
            );

            this.HintsController.HideAndClear();

            this.spellCastedCount.Clear();

            // Every spell starts at count 1, so even its first cast costs StartManaCost plus one
            // IncrementManaCost.
            foreach (var spell in this.GameDataManager.GetSpells())
            {
                this.spellCastedCount[spell.TypeID] = 1;
            }

            // Only non-PVP battles get a starting grant of 10 mana here.
            if (!IsPVP)
            {
                this.ManaGeneratorManager.AddMana(10);
            }

            // Loot restarts from zero for each battle, so GetBattleStatus reports only this
            // battle's loot.
            ClearLootResource();
        }

        /// <summary>
        /// Checks the end conditions and, if the battle goes on, schedules itself again in 2
        /// seconds; both early returns also break that chain.
        /// </summary>
        private void CheckEndBattle()
        {
            if (IsBattleEnd)
                return;

            if (this.ReplayManager.IsPlayReplay)
                return;


            // PVE ends when any one of three holds: the card, spell and idle checks all pass, the
            // timer is spent, or the damage ratio reaches 1.
            if (!IsPVP)
            {
                //Начальные значения всех условий окончания битвы
                var isEndBattle = false;

                var noWaitingToUseCarts = false;
                var isNotAvailableSpellForMana = false;
                var isAllPlayersInIdleState = false;

                noWaitingToUseCarts = !this.SpawnUnitManager.ThereIsWaitingUseCarts();
                //вычесляем окончание боя, все значения по очереди, начиная с 
                //быстрых вычислений, если все одинаковые- проверяем окончательное 
                //заканчиваем 
                if (noWaitingToUseCarts)
                {
                    isNotAvailableSpellForMana = !this.rootContext.AttackPVP.IsAvailableCardForMana();
                    if (isNotAvailableSpellForMana)
                    {
                        isAllPlayersInIdleState = this.TargetManager.AllPlayersInIdleState();
                        if (isAllPlayersInIdleState)
                            isEndBattle = true;
                    }
                }

                // A value of 1 or more from GetPCT on the attack timer ends the battle whatever
                // the other checks found.
                if (this.attackCooldownItem.GetPCT() >= 1)
                    isEndBattle = true;

                // DamagePercent is compared as a fraction: 0.995 gives 99.5 and the battle goes
                // on, while 1.0 gives 100 and it ends.
                if (this.BattleStats.DamagePercent * 100f >= 100)
                    isEndBattle = true;

                if (isEndBattle)
                {
                    this.OnBattleEnded.TryCall();
                    return;
                }
            }
            else
            {
                var battleEnd = false;

                // In PVP only the timer and the town hall count decide the end; cards, spells and
                // idle units are not checked.
                if (this.attackCooldownItem.GetPCT() >= 1)
                    battleEnd = true;


                //count of town halls
                var townHalls = this.Profiles.CurrentPlanet.GetBuildings(BuildingType.TownHall);

                // Fewer than two TownHall buildings on the current planet, that is one or none,
                // ends the battle.
                if (townHalls.Count < 2)
                    battleEnd = true;


                //check 60 seconds left time. 
                if ((this.attackCooldownItem.GetTimeLeft() <= 60.0f) && (ManaGeneratorManager.GetMultiplicator() < 2))
                {
                    // In the last 60 seconds the multiplier is raised by twice its current value
                    // (1 leads to AddMuldiplicator(2)) and a red message is shown. The test
                    // against 2 keeps this from repeating once GetMultiplicator reports 2 or more.
                    ManaGeneratorManager.AddMuldiplicator(ManaGeneratorManager.GetMultiplicator()*2);
                    MainMenuController.Instance.ShowMessageRed(Localization.Get("Mana2X"));
                }

                if (battleEnd)
                {
                    this.OnBattleEnded.TryCall();
                    return;
                }
            }

            // Reached only when the battle goes on; the new item is stored in checkEndBattle so
            // ClearCooldowns can remove the latest poll.
            this.checkEndBattle = this.CooldownManager.AddCooldown(
                2,
                null,
                this.CheckEndBattle
            );
        }

        /// <summary>
        /// Builds the PVP status (points from sector building HP, a step id, the target hash, the
        /// final flag and the loot) and logs the same data.
        /// </summary>
        public PvpBattleStatus GetBattleStatus(bool isFinal)
        {
            var player = this.Profiles.CurrentPlanet.GetSector(AttackTerrainManager.playerIndex).GetBuilding();
            var enemy = this.Profiles.CurrentPlanet.GetSector(AttackTerrainManager.enemyIndex).GetBuilding();

            // Points are the HP lost in whole percent: HPInPercent 0.333 gives (int)66.7, which is
            // 66. A missing building counts as 100.
            var playerPoints = player == null ? 100 : (int) (100 - player.GetTargetBase().HPInPercent * 100f);
            var enemyPoints = enemy == null ? 100 : (int) (100 - enemy.GetTargetBase().HPInPercent * 100f);

            ResourcesStructure[] lootedResources = GetLootResource();
            string lootedResourcesString = "[";
            foreach (var lootedResource in lootedResources)
            {
                lootedResourcesString += "[";
                foreach (var res in lootedResource.resources)
                {
                    lootedResourcesString += res.ToString() + ",";
                }
                lootedResourcesString += "],";
            }
            lootedResourcesString += "]";
            // requestId counts the blocks of 500 updates begun so far: 0 updates give 0, 500 give
            // 1 and 1001 give 3.
            string logString = "requestId = " +
                Mathf.CeilToInt(this.SpawnUnitManager.FixedUpdateCount / 500f) +
                " Units = " + (this.TargetManager.GetAllPlayerUnits().Count + this.TargetManager.GetAllEnemyUnits().Count).ToString() +
                " Buildings = " + (this.TargetManager.GetAllPlayerBuildings().Count + this.TargetManager.GetAllEnemyBuildings().Count).ToString() +
                " Islands = " + (this.TargetManager.GetAllPlayerIslands().Count + this.TargetManager.GetAllEnemyIslands().Count).ToString() +
                " Terrain Hesh = " + this.AttackTerrainManager.GetHesh() +
                "loots = " + lootedResourcesString
                ;
            UnityEngine.Debug.LogWarning(logString);
            TestLogger.AddLog("BattleStatus", logString);
            // Slot i of points holds the HP lost by the sector building of player i's opponent. As
            // player 0 the enemy's loss goes first; as player 1 the player's own loss goes first.
            return new PvpBattleStatus
            {
                battleId = PvpConnectionController.BattleId,
                battleStatusStructure = new PvpBattleStatusStructure
                {
                    playerNum = PvpConnectionController.PlayerNum,
                    points = PvpConnectionController.PlayerNum == 0 ? new[] {enemyPoints, playerPoints} : new[] {playerPoints, enemyPoints},
                    requestId = Mathf.CeilToInt(this.SpawnUnitManager.FixedUpdateCount / 500f),
                    hash = this.TargetManager.GetHesh(),
                    isFinal = isFinal,
                    lootedResources = GetLootResource()
                }
            };
        }

        /// <summary>
        /// Adds to the running total of one resource for the local player or the enemy; the type
        /// must be one that ClearLootResource seeded.
        /// </summary>
        public void AddLootResource(ResourceType type, int addVal, bool isPlayer)
        {
            if (isPlayer)
                PlayerLootResources[type] += addVal;
            else
                EnemyLootResources[type] += addVal;
        }

        void ClearLootResource()
        {
            PlayerLootResources = new Dictionary<ResourceType, int>();
            EnemyLootResources = new Dictionary<ResourceType, int>();
            foreach (var r in ResourceType.ResourceTypes)
            {
                PlayerLootResources[r.Value] = 0;
                EnemyLootResources[r.Value] = 0;
            }
        }

        /// <summary>
        /// Places each side's totals at its player number: as player 1, the local loot goes to slot
        /// 1 and the enemy's to slot 0. PlayerNum is expected to be 0 or 1, since the array has
        /// only two slots.
        /// </summary>
        ResourcesStructure[] GetLootResource()
        {
            var loot = new ResourcesStructure[2];
            loot[0] = new ResourcesStructure();
            loot[1] = new ResourcesStructure();
            var playerNum = PvpConnectionController.PlayerNum;
            var enemyNum = playerNum == 0 ? 1 : 0;
            ResourceMap playerResource = new ResourceMap();
            ResourceMap enemyResource = new ResourceMap();
            foreach (var r in PlayerLootResources)
            {
                playerResource.Add(r.Key, r.Value);
            }
            foreach (var r in EnemyLootResources)
            {
                enemyResource.Add(r.Key, r.Value);
            }
            loot[playerNum].resources = playerResource.ToServerArray();
            loot[enemyNum].resources = enemyResource.ToServerArray();
            return loot;
        }

        /// <summary>
        /// Attack data stores this in minutes; multiplying by 60 gives seconds.
        /// </summary>
        public float GetObservationCountdownSec()
        {
            return (float) (this.GameDataManager.GetAttackData("ObservationCountdownMin") * 60f);
        }

        /// <summary>
        /// Converts minutes to seconds, so a value of 3 becomes 180 seconds.
        /// </summary>
        public float GetAttackCountdownSec()
        {
            return (float) (this.GameDataManager.GetAttackData("AttackCountdownMin") * 60f);
        }

        /// <summary>
        /// Uses Invoke rather than TryCall, so OnManaCountChanged must have a subscriber or this
        /// throws NullReferenceException. PVP battles read a separate gain value.
        /// </summary>
        public void GetManaForBuildingDestroyed()
        {
            if (IsPVP)
            {
                this.OnManaCountChanged.Invoke((int)this.GameDataManager.GetAttackData("ManaGainFromBuildingDestruction_PVP"));
            }
            else
            {
                this.OnManaCountChanged.Invoke((int)this.GameDataManager.GetAttackData("ManaGainFromBuildingDestruction"));
            }
            
        }

        /// <summary>
        /// OnChestCountChanged also needs a subscriber here; each destroyed chest building reports
        /// a count of 1.
        /// </summary>
        public void GetChestBuildingDestroyed()
        {
            this.OnChestCountChanged.Invoke(1);
        }

        /// <summary>
        /// Same Invoke rule; the mana for a unit's death is read from attack data.
        /// </summary>
        public void GetManaForDeathUnit()
        {
            this.OnManaCountChanged.Invoke((int)this.GameDataManager.GetAttackData("CountManaForDeathAMedical"));
        }

        /// <summary>
        /// Schedules the first tick after one base interval; each tick then schedules the next
        /// through GenerateMana.
        /// </summary>
        public void StartGenerateMana()
        {
            this.CooldownManager.AddCooldown(
                this.GameDataManager.GetAttackData("TimeBetweenManaGenerationTicks"),
                null,
                this.GenerateMana
            );
        }

        float manaMultiplicator = 1f;

        /// <summary>
        /// Reschedules itself with the base interval divided by manaMultiplicator, so a 2 s
        /// interval at multiplier 2 becomes 1 s.
        /// </summary>
        void GenerateMana()
        {
            this.CooldownManager.AddCooldown(
                this.GameDataManager.GetAttackData("TimeBetweenManaGenerationTicks") / manaMultiplicator,
                null,
                this.GenerateMana
            );
        }

        /// <summary>
        /// Looks up each deck spell at the level the user profile holds for its type, so every deck
        /// spell needs an entry in that level map.
        /// </summary>
        public List<SpellData> GetAvailableSpells()
        {
            var spells = new List<SpellData>();

            var levelsMap = UserProfileManager.GetSpellsLevelMap();

            foreach (var spellItem in this.BattleDeckManager.GetSpells())
            {
                var item = GameDataManager.GetSpell(
                    spellItem.TypeId,
                    levelsMap[spellItem.TypeId]
                );

                spells.Add(item);
            }

            return spells;
        }

        /// <summary>
        /// Collects unit data for each unit in the battle deck, in deck order.
        /// </summary>
        public List<UnitData> GetAvailableUnits()
        {
            var units = new List<UnitData>();

            foreach (var unitItem in this.BattleDeckManager.GetUnits())
            {
                units.Add(this.BattleDeckManager.GetUnitData(unitItem.TypeId));
            }

            return units;
        }

        public bool CanLoadAttackMode()
        {
            return true;
        }

        public void SetCupsResult(int defeatCups, int winCups)
        {
            this.resultDefeatCups = defeatCups;
            this.resultWinCups = winCups;
        }

        public int GetDefeatCups()
        {
            return this.resultDefeatCups;
        }

        public int GetWinCups()
        {
            return this.resultWinCups;
        }

        /// <summary>
        /// Cost grows with each cast: with StartManaCost 3 and IncrementManaCost 2, the first cast
        /// costs 5 and the next, after one ChangeSpellCasted, costs 7. An id that InitBattle did
        /// not seed throws KeyNotFoundException.
        /// </summary>
        public int GetCurrentManaCost(SpellData spell)
        {   
            return spell.StartManaCost + spellCastedCount[spell.TypeID]*spell.IncrementManaCost;
        }

        /// <summary>
        /// Fires OnSpellCooldownStart if it is set, then counts the cast, so the next
        /// GetCurrentManaCost is one increment higher.
        /// </summary>
        public void ChangeSpellCasted(int spellId, float cooldown)
        {
            this.OnSpellCooldownStart.TryCall(spellId, cooldown);
            spellCastedCount[spellId]++;
        }
    }
}
