/*
 * Builds a planet to attack from its server structure and supplies the enemy profile manager and
 * loot rates for it. CreateFromStructure creates the builder, sectors, islands, resources, core,
 * clan castle and environment first. It then adds the hub and defence buildings and finishes by
 * setting the target type. Each loot rate is read from the attack data under its own key.
 */
using generated.com.albevex.orbix.clan.structures;
using generated.com.albevex.orbix.messages.structures;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.units;

namespace ru.albevex.orbix.world.model
{
	public class EnemyPlanet : BasePlanet
	{
		public EnemyPlanet() : base()
		{
		}

		~EnemyPlanet()
		{
		}

		[IoC.Inject]
		public IEnemyProfileManager EnemyProfileManager { protected get; set; }

		public override void CreateFromStructure(Planet planet, ClanMemberWraperStructure clan)
		{
			CreateBuilder();
			CreateCampLimitsManager();
			InitSectors(planet, false);
			InitAlchemist(planet);
			InitBarracks(planet);
			InitIslands(planet, false);
			InitUndergroundSource(planet.undergroundSources);
			InitCoreAndAtmosphere(planet);
			SetAvailableSectors(false);
			InitProductionBuildingsCollectors(planet);
			InitClanCastle(planet, clan);
			InitBuilderPosition();
			InitNearestSectors();

			EnvironmentManager.CreateEnemyPlanetEnvironment(gameObject, this);

			InitHub(planet);

			InitDefenceBuildings(planet);

			InitTargetType(true);
		}

		public override IProfileManager GetProfileManager()
		{
			return EnemyProfileManager;
		}

		public override float GetCollectorsLootRate()
		{
			return GameDataManager.GetAttackData("CollectorsLootRate");
		}

		/// <summary>
		/// StorageBuilding multiplies the amount an attacker adds to its storage by this rate;
		/// TownhallBuilding uses the town hall rate instead.
		/// </summary>
		public override float GetStoragesLootRate()
		{
			return GameDataManager.GetAttackData("StoragesLootRate");
		}

		public override float GetTownHallLootRate()
		{
			return GameDataManager.GetAttackData("TownHallLootRate");
		}
	}
}
