/*
 * Sets up a mission planet much like an enemy planet, with all sectors available. It creates no
 * builder, builder position or environment. Collector and storage loot rates are fixed at 1, while
 * the town hall rate still comes from the attack data.
 */
using generated.com.albevex.orbix.clan.structures;
using generated.com.albevex.orbix.messages.structures;
using ru.albevex.orbix.world.common;

namespace ru.albevex.orbix.world.model
{
	public class MissionPlanet : EnemyPlanet
	{
		public MissionPlanet() : base()
		{
		}

		public override void CreateFromStructure(Planet planet, ClanMemberWraperStructure clan)
		{
			CreateCampLimitsManager();
			InitSectors(planet, true);
			InitAlchemist(planet);
			InitBarracks(planet);
			InitIslands(planet, true);
			InitUndergroundSource(planet.undergroundSources);
			InitCoreAndAtmosphere(planet);
			IsAllSectorsAvailable = true;
			SetAvailableSectors(false);
			InitProductionBuildingsCollectors(planet);
			InitClanCastle(planet, clan);
			InitNearestSectors();
			InitHub(planet);
			InitDefenceBuildings(planet);

			InitTargetType(true);
		}

		public override float GetCollectorsLootRate()
		{
			return 1f;
		}

		public override float GetStoragesLootRate()
		{
			return 1f;
		}
	}
}
