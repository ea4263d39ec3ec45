/*
 * Keeps the battle's registry of targets for both sides and answers side, sector and range queries
 * over it. Per-side lists of units, buildings, their union and islands, plus one list covering
 * both sides, are filled by the Add methods and emptied by the Destroy and Remove methods.
 * OnBeforePlanetLoaded wipes everything, then OnAfterPlanetLoaded seeds each side with its town
 * hall. Range queries convert a range in sectors to world distance by multiplying by the planet's
 * sector arc length at ground. CustomUpdate ticks every registered controller, and an attacker map
 * lets attackers be told when their target changes.
 */
using ru.albevex.orbix.attack;
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.tutorial;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.world.model.buildings;
using ru.albevex.orbix.world.model.sectors;
using ru.albevex.orbix.world.units;
using ru.albevex.orbix.world.managers;
using System;
using System.Collections.Generic;
using System.Linq;
using Albevex.Common;
using ru.albevex.orbix.network.Soket;
using UnityEngine;
using Random = UnityEngine.Random;

namespace ru.albevex.orbix.attack
{
    public class TargetManager : ITargetManager , IoC.IInitialize
    {
        private const int DISPLAY_DEPTH = 10;

        [IoC.Inject]
        public IProfiles Profiles { private get; set;}

        [IoC.Inject]
        public ITutorialController TutorialController{ protected get; set;}

        [IoC.Inject]
        public IGameManager GameManager{ protected get; set;}

        [IoC.Inject]
        public IBattleStats BattleStats{ private get; set;}

        [IoC.Inject]
        public IAttackManager AttackManager { private get; set; }

        [IoC.Inject]
        public IAttackTerrainManager AttackTerrainManager{ private get; set;}
        
        [IoC.Inject]
        public IPvpConnectionController PvpConnectionController{ private get; set;}
        
        [IoC.Inject]
        public ITestLogger TestLogger { private get; set;}

        /// <summary>
        /// Only AddUnit(IUnitController) adds to the two unit lists, so the casts to
        /// IUnitController elsewhere rely on every entry being a unit controller.
        /// </summary>
        private List<ITargetBase> playerUnits = new List<ITargetBase>();
        private readonly List<ITargetBase> playerBuildings = new List<ITargetBase>();
        /// <summary>
        /// Each side's union list mirrors its unit and building lists. AddUnit, AddBuilding and the
        /// Destroy and Remove methods update both together, so a change made to only one of them
        /// puts them out of step.
        /// </summary>
        private readonly List<ITargetBase> playerBuildingsAndUnits = new List<ITargetBase>();
        private readonly List<ITargetBase> playerIsland = new List<ITargetBase>();
        private List<ITargetBase> enemyUnits = new List<ITargetBase>();
        private readonly List<ITargetBase> enemyBuildings = new List<ITargetBase>();
        private readonly List<ITargetBase> enemyBuildingsAndUnits = new List<ITargetBase>();
        private readonly List<ITargetBase> enemyIsland = new List<ITargetBase>();
        
        /// <summary>
        /// Holds both sides. Its order is the order in which CustomUpdate ticks targets, so the
        /// first player's town hall goes in first.
        /// </summary>
        private readonly List<ITargetBase>  allTargets = new List<ITargetBase>();

        // первый - кого атакуют, второй - кто атакует его
        protected Dictionary<ITargetBase, List<ITargetBase>> attackersDictionary = new Dictionary<ITargetBase, List<ITargetBase>>();

        public Action<Vector3> OnDeathUnitInRangeMedic { get; set; }

        private ITargetBase enemyTH;
        private ITargetBase playerTH;

        /// <summary>
        /// Seeded from PvpConnectionController.Seed in OnAfterPlanetLoaded.
        /// </summary>
        private System.Random random;

        /// <summary>
        /// Subscribes to planet load and battle end events once dependencies are injected. The
        /// handlers below are called only through these events.
        /// </summary>
        public void OnInject()
        {
            IGameManager gameManager = GameManager;
            gameManager.OnBeforePlanetLoaded += OnBeforePlanetLoaded;
            gameManager.OnAfterPlanetLoaded += OnAfterPlanetLoaded;

            IAttackManager attackManager = AttackManager;
            attackManager.OnBattleEnded += OnBattleEnded;
        }

        /// <summary>
        /// Empties every list, the attacker map and both town hall references, so a new planet
        /// starts with no leftovers. It must run before OnAfterPlanetLoaded adds the new town
        /// halls.
        /// </summary>
        private void OnBeforePlanetLoaded()
        {
            playerUnits.Clear();
            enemyUnits.Clear();
            
            playerBuildings.Clear();
            enemyBuildings.Clear();
            
            playerBuildingsAndUnits.Clear();
            enemyBuildingsAndUnits.Clear();
            
            allTargets.Clear();
            
            playerIsland.Clear();
            enemyIsland.Clear();
            
            attackersDictionary.Clear();

            playerTH = null;
            enemyTH = null;
        }

        /// <summary>
        /// Returns the live list, not a copy, so changes the caller makes alter the registry
        /// itself.
        /// </summary>
        public List<ITargetBase> GetAllPlayerBuildings()
        {
            return playerBuildings;
        }

        public List<ITargetBase> GetAllEnemyBuildings()
        {
            return enemyBuildings;
        }

        /// <summary>
        /// Sums the six list counts and the terrain manager's value, then packs the sum into four
        /// bytes with BitConverter in the machine's byte order. For example, 3 player units, 2
        /// enemy units, 4 and 5 buildings, 1 and 1 islands and a terrain value of 0 give the int
        /// 16.
        /// </summary>
        public byte[] GetHesh()
        {
            int id = playerUnits.Count + enemyUnits.Count + playerBuildings.Count + enemyBuildings.Count + playerIsland.Count + enemyIsland.Count + AttackTerrainManager.GetHesh();
            return BitConverter.GetBytes(id);
        }
        /// <summary>
        /// Finds each side's town hall among the planet's TownhallBuilding entries. isFirstPlayer
        /// is true when the player's town hall sits in sector 0.
        /// </summary>
        private void OnAfterPlanetLoaded()
        {
            bool isFirstPlayer = false;
            List<IBuilding> ths = Profiles.CurrentPlanet.GetBuildings(typeof(TownhallBuilding));
            foreach (IBuilding building in ths)
            {
                if (building.IsEnemy)
                {
                    enemyTH = building.GetTargetBase();
                }
                else
                {
                    playerTH = building.GetTargetBase();
                    isFirstPlayer = playerTH.GetSector().Index == 0;
                }
            }
            // The town halls are the first entries of the building and union lists. Buildings
            // added later come after them.
            playerBuildings.Add(playerTH);
            enemyBuildings.Add(enemyTH);
            playerBuildingsAndUnits.AddRange(playerBuildings);
            enemyBuildingsAndUnits.AddRange(enemyBuildings);
            // When the player is first, the player's town hall comes first in allTargets and is
            // ticked first. Otherwise the enemy's town hall leads.
            if (isFirstPlayer)
            {
                allTargets.AddRange(playerBuildings);
                allTargets.AddRange(enemyBuildings);
            }
            else
            {
                allTargets.AddRange(enemyBuildings);
                allTargets.AddRange(playerBuildings);
            }
            
            playerIsland.AddRange(Profiles.CurrentPlanet.GetAllPlayerIslands());
            enemyIsland.AddRange(Profiles.CurrentPlanet.GetAllEnemyIslands());

            // The seed comes from the PvP connection, so every side that gets the same seed builds
            // the same random sequence.
            random = new System.Random(PvpConnectionController.Seed);
        }

        public ITargetBase GetTownhallBuilding(bool isEnemy)
        {
            if (isEnemy)
            {
                return enemyTH;
            }
            else
            {
                return playerTH;
            }
        }
        

        /// <summary>
        /// On victory only, player pikemen that are on the ground and available for attack may
        /// enter the victory state.
        /// </summary>
        private void OnBattleEnded()
        {
            if (BattleStats.Victory)
            {
                List<ITargetBase> allWarrior = GetAllAttackUnits();
                foreach (var unit in allWarrior)
                {
                    IUnitController unitController = (IUnitController)unit;
                    if (unitController is PikemanController && unitController.IsOnGround && !unitController.IsUnvailableForAttack)
                    {
                        // Range(0, 100) with ints returns 0 to 99. Values above 60 are the 39
                        // values from 61 to 99, so the chance is about 39%. This uses
                        // UnityEngine.Random, not the seeded field.
                        int random = UnityEngine.Random.Range(0, 100);
                        if (random > 60)
                        {
                            unitController.EnterState<IVictoryState>();
                        }
                    }
                }
            }
        }

        public List<ITargetBase> GetEnemyBuildings()
        {
            return enemyBuildings;
        }

        public List<ITargetBase> GetPlayerBuildings()
        {
            return playerBuildings;
        }

        /// <summary>
        /// Sorts the building by its own IsEnemy flag into that side's lists, then appends it to
        /// allTargets so CustomUpdate ticks it from now on.
        /// </summary>
        public void AddBuilding(ITargetBase building)
        {
            if (building.IsEnemy)
            {
                enemyBuildings.Add(building);
                enemyBuildingsAndUnits.Add(building);
            }
            else
            {
                playerBuildings.Add(building);
                playerBuildingsAndUnits.Add(building);
            }

            allTargets.Add(building);
            
        }

        /// <summary>
        /// The side comes from the argument rather than building.IsEnemy, so callers must pass the
        /// side the building was added on. Removing from the other side's lists finds nothing.
        /// </summary>
        public void DestroyBuilding(ITargetBase building, bool isEnemy)
        {
            if (isEnemy)
            {
                enemyBuildings.Remove(building);
                enemyBuildingsAndUnits.Remove(building);
            }
            else
            {
                playerBuildings.Remove(building);
                playerBuildingsAndUnits.Remove(building);
            }
            
            allTargets.Remove(building);
        }

        /// <summary>
        /// isPlayerUnit defaults to true, so an enemy unit must be passed with false.
        /// </summary>
        public void DestroyUnit(ITargetBase unit, bool isPlayerUnit = true)
        {
            if (isPlayerUnit)
            {
                RemovePlayerUnit(unit);
            }
            else
            {
                RemoveEnemyUnit(unit);
                // While the tutorial runs, it receives the enemy unit count after the removal.
                if (TutorialController.IsActive)
                {
                    TutorialController.OnChangeAttackUnitCount(enemyUnits.Count);
                }
            }
        }

        private void RemovePlayerUnit(ITargetBase unit)
        {
            playerBuildingsAndUnits.Remove(unit);
            playerUnits.Remove(unit);
            allTargets.Remove(unit);
        }

        private void RemoveEnemyUnit(ITargetBase unit)
        {
            enemyBuildingsAndUnits.Remove(unit);
            enemyUnits.Remove(unit);
            allTargets.Remove(unit);
        }

        public int LeftUnits()
        {
            return playerUnits.Count;
        }

        public List<ITargetBase> GetAllPlayerUnits()
        {
            return playerUnits;
        }
        
        public List<ITargetBase> GetAllEnemyUnits()
        {
            return enemyUnits;
        }
        

        public void AddUnit(IUnitController unit)
        {
            if (unit.IsEnemy)
            {
                enemyUnits.Add(unit);
                enemyBuildingsAndUnits.Add(unit);
            }
            else
            {
                playerUnits.Add(unit);
                playerBuildingsAndUnits.Add(unit);

            }

            allTargets.Add(unit);
        }

        /// <summary>
        /// Returns a copy, so callers can loop over it while units are destroyed and removed from
        /// playerUnits.
        /// </summary>
        private List<ITargetBase> GetAllAttackUnits()
        {
            return playerUnits.ToList();
        }

        /// <summary>
        /// Scans only the requested side's unit list and returns a new list of units whose unit
        /// data TypeID equals id. No match gives an empty list.
        /// </summary>
        public List<IUnitController> GetUnitsById(int id, bool isEnemy)
        {
            List<IUnitController> units = new List<IUnitController>();
            if (isEnemy)
            {
                for (int i = 0; i < enemyUnits.Count; i++)
                {
                    if ((enemyUnits[i] as IUnitController).GetUnitData().TypeID == id)
                    {
                        units.Add(enemyUnits[i] as IUnitController);
                    }
                }
            }
            else
            {
                for (int i = 0; i < playerUnits.Count; i++)
                {
                    if ((playerUnits[i] as IUnitController).GetUnitData().TypeID == id)
                    {
                        units.Add(playerUnits[i] as IUnitController);
                    }
                }
            }

            return units;
        }

        /// <summary>
        /// All returns true on an empty list, so a side with no units counts as idle. The result is
        /// true only when every unit and every defense building is idle.
        /// </summary>
        public bool AllPlayersInIdleState()
        {
            bool playerIsIdle = playerUnits.All(playerUnit => (playerUnit as IUnitController).CheckIdle());
            bool ispainted = false;
            if (playerBuildings != null)
            {
                // Every defense building must have an idle controller; a town hall or other
                // building does not hold this up.
                ispainted = playerBuildings.All(playerBuilding =>
                {
                    if (playerBuilding is IDefenseBuilding)
                    {
                        IDefenseBuildingController defenseBuildingController =
                            (playerBuilding as IDefenseBuilding).MainController;
                        if (defenseBuildingController != null)
                            return defenseBuildingController.CheckIdle();
                        return false;
                    }

                    return true;
                });
            }
            
            return playerIsIdle && ispainted;
        }

        /// <summary>
        /// Returns the controllers on the side opposite testTarget that can reach it: defense
        /// buildings, town halls and units.
        /// </summary>
        public List<IBattleController> GetAllControllersIntoRange(ITargetBase testTarget, float range)
        {
            List<IBattleController> result = new List<IBattleController>();
            
            // A player target is checked against enemy controllers, and an enemy target against
            // player controllers.
            List<ITargetBase> allTargets = testTarget.IsEnemy ? playerBuildingsAndUnits : enemyBuildingsAndUnits;
            
            foreach (ITargetBase target in allTargets)
            {
                if (target is IDefenseBuilding)
                {
                    IDefenseBuildingController building = ((IDefenseBuilding) target).MainController;
                    if (!building.CheckAttackDistance(testTarget))
                    {
                        continue;
                    }

                    result.Add(building);
                }
                else if (target is TownhallBuilding)
                {
                    IDefenseBuildingController building = ((TownhallBuilding) target).MainController;
                    if (!building.CheckAttackDistance(testTarget))
                    {
                        continue;
                    }

                    result.Add(building);
                }
                else if (target is IUnitController)
                {
                    IUnitController unit = (IUnitController) target;

                    // Units with an attack range above 1 use their own distance check. Others must
                    // be within range sectors of the target.
                    if (unit.WeaponData.AttackRange > 1)
                    {
                        if (!unit.CheckAttackDistance(testTarget))
                        {
                            continue;
                        }
                    }
                    else
                    {
                        // Example: with range 2 and a sector arc length of 1.5, a unit farther
                        // than 3 world units from the target is skipped.
                        if (Vector2.Distance(testTarget.VulnerabilityCenter, unit.VulnerabilityCenter)  >
                            range * Profiles.CurrentPlanet.GetSectorArcLengthAtGround())
                        {
                            continue;
                        }
                    }
                    
                    result.Add(unit);
                }
            }

            return result;
        }

        /// <summary>
        /// Both island getters return copies, unlike the building getters.
        /// </summary>
        public List<ITargetBase> GetAllPlayerIslands()
        {
            return playerIsland.ToList();
        }

        public List<ITargetBase> GetAllEnemyIslands()
        {
            return enemyIsland.ToList();
        }

        public void AddIsland(ITargetBase island)
        {
            if (island.IsEnemy)
            {
                enemyIsland.Add(island);
            }
            else
            {
                playerIsland.Add(island);
            }
        }

        public void RemoveIsland(ITargetBase island)
        {
            if (island.IsEnemy)
            {
                enemyIsland.Remove(island);
            }
            else
            {
                playerIsland.Remove(island);
            }
        }

        /// <summary>
        /// Returns a new list of enemy buildings and units that are not flagged unavailable for
        /// attack. GetAllPlayerTargets does the same for the player side.
        /// </summary>
        public List<ITargetBase> GetAllEnemyTargets()
        {
            return enemyBuildingsAndUnits.Where(unit => !unit.IsUnvailableForAttack).ToList();
        }

        public List<ITargetBase> GetAllPlayerTargets()
        {
            return playerBuildingsAndUnits.Where(unit => !unit.IsUnvailableForAttack).ToList();
        }

        public void AddUnit(int sector, ITargetBase unit)
        {
                        
        }

        public void RemoveUnit(int sector, ITargetBase unit)
        {
            
        }

        /// <summary>
        /// Swaps the unit with the last entry of its side's list, so the old last unit takes its
        /// slot. Lists of two or fewer are left unchanged.
        /// </summary>
        public void MoveUnitToTheEnd(ITargetBase unit)
        {
            if (unit.IsEnemy)
            {
                if (enemyUnits.Count <= 2)
                {
                    return;
                }

                int id = 0;
                for (int i = 0; i < enemyUnits.Count; i++)
                {
                    if (enemyUnits[i] == unit)
                    {
                        id = i;
                        break;
                    }
                }

                ITargetBase x = enemyUnits[id];
                enemyUnits[id] = enemyUnits[enemyUnits.Count - 1];
                enemyUnits[enemyUnits.Count - 1] = x;
            }
            else
            {
                if (playerUnits.Count <= 2)
                {
                    return;
                }
                int id = 0;
                for (int i = 0; i < playerUnits.Count; i++)
                {
                    if (playerUnits[i] == unit)
                    {
                        id = i;
                        break;
                    }
                }

                ITargetBase x = playerUnits[id];
                playerUnits[id] = playerUnits[playerUnits.Count - 1];
                playerUnits[playerUnits.Count - 1] = x;
            }
        }

        /// <summary>
        /// Returns the units of the requested side whose SectorIndex equals sector. With
        /// includeBuilding set, it also adds that side's building from the ground sector and from
        /// the island with the same index.
        /// </summary>
        public List<ITargetBase> GetUnitsInSector(int sector, bool isEnemy,bool includeBuilding = false)
        {
            List<ITargetBase> list = new List<ITargetBase>();

            if (isEnemy)
            {
                List<ITargetBase> units = enemyUnits;
                for (int i = 0; i < units.Count; i++)
                {
                    if ((units[i] as IUnitController).SectorIndex == sector)
                        list.Add(units[i]);
                }
            }
            else
            {
                List<ITargetBase> units = playerUnits;
                for (int i = 0; i < units.Count; i++)
                {
                    if ((units[i] as IUnitController).SectorIndex == sector)
                        list.Add(units[i]);
                }
            }

            if (includeBuilding)
            {
                PlanetSector planetSector = Profiles.CurrentPlanet.GetSector(sector);
                IBuilding building = planetSector.GetBuilding();
                // Prototype sectors are skipped, and so is a building of the other side.
                if (!planetSector.IsPrototype && building != null &&
                    building.IsEnemy == isEnemy)
                {
                    list.Add(building);
                }

                PlanetSector island = Profiles.CurrentPlanet.GetIsland(sector);
                if (island != null && !island.IsPrototype)
                {
                    building = island.GetBuilding();
                    if (building != null && building.IsEnemy == isEnemy)
                    {
                        list.Add(building);
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Creates the attacker list for a target the first time. Adding the same attacker twice
        /// stores it twice.
        /// </summary>
        public void AddAttacker(ITargetBase target, ITargetBase attacker)
        {
            if (!attackersDictionary.ContainsKey(target))
            {
                attackersDictionary.Add(target, new List<ITargetBase>());
            }

            attackersDictionary[target].Add(attacker);
        }

        /// <summary>
        /// Removes one occurrence. An emptied list stays in the map until OnBeforePlanetLoaded
        /// clears it.
        /// </summary>
        public void RemoveAttacker(ITargetBase target, ITargetBase attacker)
        {
            if (attackersDictionary.ContainsKey(target))
            {
                attackersDictionary[target].Remove(attacker);
            }
        }

        /// <summary>
        /// Returns the live stored list when there is one. Otherwise it returns a fresh empty list
        /// that is not kept, so adding to that list records nothing.
        /// </summary>
        public List<ITargetBase> GetAttackers(ITargetBase target)
        {
            if (attackersDictionary.ContainsKey(target))
            {
                return attackersDictionary[target];
            }

            return new List<ITargetBase>(0);
        }

        public void InformAllTargetsAboutStateChanged(ITargetBase target)
        {
            // A copy is taken because an attacker's handler may call AddAttacker or
            // RemoveAttacker. Changing the list during a foreach over it would throw.
            ITargetBase[] copy = GetAttackers(target).ToArray();

            foreach (ITargetBase attacker in copy)
            {
                attacker.OnTargetStateChanged();
            }
        }

        public void InformDeathUnit(IUnitController unit)
        {
            //--фикс медиков в догонку
            if (!unit.IsEnemy)
            {
                List<ITargetBase> allWarrior = GetAllAttackUnits();
                for (int j = 0; j < allWarrior.Count; j++)
                {
                    MedicController medicController = allWarrior[j] as MedicController;
                    if (medicController != null && !medicController.IsUnvailableForAttack &&
                        medicController.IsEnemy == unit.IsEnemy)
                    {
                        float medicRange = medicController.WeaponData.AttackRange + 1;
                        if (Vector2.Distance(unit.VulnerabilityCenter, medicController.VulnerabilityCenter) <=
                            medicRange * Profiles.CurrentPlanet.GetSectorArcLengthAtGround())
                        {
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns only units of the requested side, never buildings. Sectors are first narrowed to
        /// those near the centre's sector. Example: range 2.3 gives CeilToInt 3 plus 1, so
        /// maxDistance is 4.
        /// </summary>
        public List<ITargetBase> GetUnits(Vector2 center, float range, bool strictCheck, bool getEnemy)
        {
            List<ITargetBase> result = new List<ITargetBase>();
            int maxDistance = Mathf.CeilToInt(range) + 1;
            List<int> sectors = Profiles.CurrentPlanet.GetNearestSectors(Profiles.CurrentPlanet.GetSectorByWorldPosition(center).Index, maxDistance);
            foreach (var sectorIndex in sectors)
            {
                List<ITargetBase> unitsInSector = GetUnitsInSector(sectorIndex, getEnemy);
                for (int i = 0; i < unitsInSector.Count; i++)
                {
                    if (unitsInSector[i].IsUnvailableForAttack)
                    {
                        continue;
                    }
                    
                    // Without strictCheck, every available unit in the nearby sectors is returned,
                    // even one beyond range.
                    if (strictCheck)
                    {
                        if (Vector2.Distance(unitsInSector[i].VulnerabilityCenter, center) <=
                            range * Profiles.CurrentPlanet.GetSectorArcLengthAtGround())
                        {
                            result.Add(unitsInSector[i]);
                        }
                    }
                    else
                    {
                        result.Add(unitsInSector[i]);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Same sector search as GetUnits, but each sector also adds that side's ground and island
        /// buildings through includeBuilding.
        /// </summary>
        public List<ITargetBase> GetAllTargetsIntoRange(Vector2 center, float range, bool strictCheck, bool getEnemy)
        {
            List<ITargetBase> result = new List<ITargetBase>();
            int maxDistance = Mathf.CeilToInt(range) + 1;
            List<int> sectors = Profiles.CurrentPlanet.GetNearestSectors(Profiles.CurrentPlanet.GetSectorByWorldPosition(center).Index, maxDistance);
            foreach (var sectorIndex in sectors)
            {
                List<ITargetBase> test = GetUnitsInSector(sectorIndex, getEnemy, true);
                for (int i = 0; i < test.Count; i++)
                {
                    if (test[i].IsUnvailableForAttack)
                    {
                        continue;
                    }
                    
                    if (strictCheck)
                    {
                        if (Vector2.Distance(test[i].VulnerabilityCenter, center) <=
                            range * Profiles.CurrentPlanet.GetSectorArcLengthAtGround())
                        {
                            result.Add(test[i]);
                        }
                    }
                    else
                    {
                        result.Add(test[i]);
                    }
                }
            }

            return result;
        }
        
        /// <summary>
        /// Scans the whole building list of the side with no sector narrowing, skipping null and
        /// unavailable entries. Distance is range times the sector arc length.
        /// </summary>
        public List<ITargetBase> GetBuildings(Vector2 center, float range, bool getEnemy)
        {
            List<ITargetBase> result = new List<ITargetBase>();
            List<ITargetBase> buildings = getEnemy ? GetEnemyBuildings() : GetPlayerBuildings();

            foreach (var building in buildings)
            {
                if (building != null && !building.IsUnvailableForAttack)
                {
                    if (Vector2.Distance(building.VulnerabilityCenter, center) <=
                        range * Profiles.CurrentPlanet.GetSectorArcLengthAtGround())
                    {
                        result.Add(building);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Uses the island copies, then applies the same distance rule as GetBuildings.
        /// </summary>
        public List<ITargetBase> GetIslands(Vector2 center, float range, bool getEnemy)
        {
            List<ITargetBase> result = new List<ITargetBase>();
            List<ITargetBase> buildings = getEnemy ? GetAllEnemyIslands() : GetAllPlayerIslands();

            foreach (var building in buildings)
            {
                if (building != null && !building.IsUnvailableForAttack)
                {
                    if (Vector2.Distance(building.VulnerabilityCenter, center) <=
                        range * Profiles.CurrentPlanet.GetSectorArcLengthAtGround())
                    {
                        result.Add(building);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Remaining barracks space. SetMaxBarracksSpace sets it, and UseBarracksSpace lowers it.
        /// </summary>
        private int currentBarracksSpace;
        public void SetMaxBarracksSpace(int count)
        {
            currentBarracksSpace = count;
        }

        /// <summary>
        /// Only checks and does not consume space. Example: with 5 left, a request of 3 returns
        /// true, and a request of 6 shows the red message with 5 and returns false.
        /// </summary>
        public bool ChackBarracksSpace(int count)
        {
            if (currentBarracksSpace >= count)
                return true;

            // A request of 0 that fails, which happens only when space has gone below 0, returns
            // false without a message.
            if (count != 0)
                MainMenuController.Instance.ShowMessageRed(
                    string.Format(Localization.Get("ВeficiencyBarracksSpace", true), currentBarracksSpace));
                
            return false;
        }
        
        /// <summary>
        /// Subtracts without checking, so callers should check with ChackBarracksSpace first or the
        /// value can drop below zero.
        /// </summary>
        public void UseBarracksSpace(int count)
        {
            currentBarracksSpace -= count;
            if (count != 0)
                Debug.LogFormat("BarracksSpace = {0} use = {1}", currentBarracksSpace, count);
        }

        /// <summary>
        /// Ticks every target in allTargets once unless the battle is paused.
        /// </summary>
        public void CustomUpdate()
        {
            if (PvpConnectionController.IsPauseBattle)
                return;

            // An index loop rereads Count each step and does not throw when a controller adds or
            // removes targets during the pass, as foreach would.
            for (int i = 0; i < allTargets.Count; i++)
            {
                IBattleController battleController = allTargets[i] as IBattleController;
                if (battleController != null)
                {
                    battleController.CustomUpdate();
                }
                else
                {
                    // Targets that are not battle controllers themselves are ticked through their
                    // controllers. A defense building ticks its main and, if present, its other
                    // controller, and a town hall ticks its main controller.
                    IDefenseBuilding defenseBuilding = allTargets[i] as IDefenseBuilding;
                    if (defenseBuilding != null && defenseBuilding.MainController != null)
                    {
                        defenseBuilding.MainController.CustomUpdate();
                        if (defenseBuilding.OtherController != null)
                            defenseBuilding.OtherController.CustomUpdate();
                    }
                    else
                    {
                        ITownHallBuilding townHallBuilding = allTargets[i] as ITownHallBuilding;
                        if (townHallBuilding != null && townHallBuilding.MainController != null)
                        {
                            townHallBuilding.MainController.CustomUpdate();
                        }
                    }
                }
            }
        }
    }
}
