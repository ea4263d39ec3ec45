/*
 * Spawns ambient units, a sheep and peasants, as children of a planet GameObject, and makes them
 * flee when a battle begins. OnInject subscribes StartRunAway to the attack manager's battle start
 * and OnBeforePlanetLoaded to the game manager, so the tracked units are cleared before each new
 * planet loads. Home planets get a sheep in a random sector plus peasants, while enemy planets get
 * only peasants. The peasant count comes from the town hall level through GameDataManager, and the
 * peasants are split into runners and workers spread over the sectors of resource buildings.
 */
using System.Collections.Generic;
using System.Linq;
using generated.com.albevex.orbix.messages.client;
using generated.com.albevex.orbix.messages.server;
using IoC;
using ru.albevex.orbix.settings;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.model.buildings;
using ru.albevex.orbix.world.utils;
using UnityEngine;

namespace ru.albevex.orbix.world.managers
{
    public class EnvironmentManager : IEnvironmentManager, IInitialize
    {
        /// <summary>
        /// Negative unit ids passed to GamePrefabManager.GetUnit to fetch the sheep prefab and the
        /// two kinds of peasant prefab.
        /// </summary>
        private const int SheepUnitId = -2;
        private const int PeasantRunnerUnitId = -3;
        private const int PeasantWorkerUnitId = -4;

        [Inject]
        public IBuilderManager BuilderManager { protected get; set; }

        [Inject]
        public ru.albevex.orbix.attack.IAttackManager AttackManager { protected get; set; }

        [Inject]
        public common.IGamePrefabManager GamePrefabManager { protected get; set; }

        [Inject]
        public common.IGameDataManager GameDataManager { protected get; set; }

        [Inject]
        public model.IProfiles Profiles { protected get; set; }

        [Inject]
        public IGameManager GameManager { protected get; set; }

        /// <summary>
        /// These hold the units of the most recently created planet. StartRunAway reaches only
        /// these, and OnBeforePlanetLoaded empties them.
        /// </summary>
        private SheepController sheep;
        private List<PeasantController> peasants = new List<PeasantController>();

        /// <summary>
        /// Battle-start handler that makes the builders, every tracked peasant and the sheep, when
        /// one exists, run away.
        /// </summary>
        public void StartRunAway()
        {
            BuilderManager.StartRunAway();

            foreach (var peasant in peasants)
            {
                peasant.RunAway();
            }

            if (sheep != null)
            {
                sheep.RunAway();
            }
        }

        public void OnInject()
        {
            AttackManager.OnBattleBegan += StartRunAway;
            GameManager.OnBeforePlanetLoaded += OnBeforePlanetLoaded;
        }

        private void OnBeforePlanetLoaded()
        {
            if (peasants != null)
            {
                peasants.Clear();
            }

            sheep = null;
        }

        public void CreateHomePlanetEnvironment(GameObject planetGO, model.IUserPlanet planet)
        {
            // Random.Range with ints excludes its upper bound, so the sheep lands in a sector from
            // 0 to NUM_SECTORS - 1.
            CreateSheep(planetGO, planet.GetSector(Random.Range(0, Settings.NUM_SECTORS)));
            CreatePeasants(planetGO, planet);
        }

        public void CreateEnemyPlanetEnvironment(GameObject planetGO, model.IUserPlanet planet)
        {
            CreatePeasants(planetGO, planet);
        }

        private void CreateSheep(GameObject planetGO, model.sectors.IPlanetSector sector)
        {
            var unit = Object.Instantiate(GamePrefabManager.GetUnit(SheepUnitId));
            unit.transform.parent = planetGO.transform;
            TeleportUnitToSector(unit, sector);

            // Kept so StartRunAway can reach it. It stays null on planets built without a sheep.
            sheep = unit.GetComponentInChildren<SheepController>();
        }

        private void CreatePeasants(GameObject planetGO, model.IUserPlanet planet)
        {
            peasants = new List<PeasantController>();

            int storagesCount = planet.GetBuilding(BuildingType.TownHall).GetLevel();
            int peasantsCount = GameDataManager.GetPeasantsCount(storagesCount);

            // Runners take the odd peasant: 5 peasants give 5/2 + 5%2 = 3 runners and 2 workers.
            int countRunners = peasantsCount/2 + (peasantsCount%2);
            int countWorkers = peasantsCount - countRunners;

            var availableSectors = planet.GetAllResourceBuildings().
                Select(building => building.GetSector()).ToList();

            // With at least one sector per peasant, each pick removes its sector, so every peasant
            // stands in a different sector. With fewer sectors, picks may repeat.
            bool isRemoveSector = availableSectors.Count >= peasantsCount;

            for (int i = 0; i < countRunners; i++)
            {
                peasants.Add(CreatePeasant(planetGO, ChooseSector(availableSectors, isRemoveSector), PeasantRunnerUnitId));
            }

            for (int i = 0; i < countWorkers; i++)
            {
                peasants.Add(CreatePeasant(planetGO, ChooseSector(availableSectors, isRemoveSector), PeasantWorkerUnitId));
            }
        }

        private model.sectors.IPlanetSector ChooseSector(List<model.sectors.IPlanetSector> availableSectors, bool isRemoveSector)
        {
            // Needs a non-empty list. Removal only happens when the list held enough sectors, so
            // it never empties before the last pick.
            int index = Random.Range(0, availableSectors.Count);
            var sector = availableSectors[index];

            if (isRemoveSector)
            {
                availableSectors.RemoveAt(index);
            }
            
            return sector;
        }

        private PeasantController CreatePeasant(GameObject planetGO, model.sectors.IPlanetSector sector,
            int id)
        {
            var unit = Object.Instantiate(GamePrefabManager.GetUnit(id));
            unit.transform.parent = planetGO.transform;
            TeleportUnitToSector(unit, sector);
            
            return unit.GetComponentInChildren<PeasantController>();
        }
 
        private void TeleportUnitToSector(GameObject unit, model.sectors.IPlanetSector planetSector)
        {
            // Places the unit one unit of length along the sector's up direction from the sector's
            // position.
            unit.transform.position = planetSector.transform.position + planetSector.transform.up;
        }
    }
}
