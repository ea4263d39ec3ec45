/*
 * Builds an editable copy of the user's planet. It rewrites the incoming structure so that every
 * weapon has plenty of cards and a level. It then runs the shared planet setup with all sectors
 * open, puts the builder at sector 0, and adds sector selection and swapping components.
 */
using generated.com.albevex.orbix.clan.structures;
using generated.com.albevex.orbix.messages.structures;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.selection;

namespace ru.albevex.orbix.world.model
{
	public class EditModUserPlanet : UserPlanet
	{
		public EditModUserPlanet() : base()
		{
		}

		public override void CreateFromStructure(Planet planet, ClanMemberWraperStructure clan)
		{
			// Overwrites the passed Planet so that each of 100 weapon slots has a card count of
			// 9999.
			planet.weaponsCardCounts = new int[100];
			for (int i = 0; i < 100; i++)
			{
				planet.weaponsCardCounts[i] = 9999;
			}

			// Sizes the levels array to cover every defence weapon id, copying known levels and
			// filling the rest with 1. With a highest id of 7 and five stored levels, entries 5 to
			// 7 become 1.
			int length = GameDataManager.GetMaxDefenceWeaponId() + 1;
			byte[] resultWeapons = new byte[length];
			for (int j = 0; j < length; j++)
			{
				if (j < planet.weaponsLevels.Length)
				{
					resultWeapons[j] = planet.weaponsLevels[j];
				}
				else
				{
					resultWeapons[j] = 1;
				}
			}

			planet.weaponsLevels = resultWeapons;

			CreateCampLimitsManager();
			BuilderManager.Init(this, gameObject, PlanetType.MAIN.GetCenter());
			InitSectors(planet, true);
			InitIslands(planet, true);
			InitUndergroundSource(planet.undergroundSources);
			InitProductionBuildingsCollectors(planet);
			InitCoreAndAtmosphere(planet);
			InitBattleDeckCamp(planet);
			InitClanCastle(planet, clan);
			InitAlchemist(planet);
			InitBarracks(planet);
			IsAllSectorsAvailable = true;
			SetAvailableSectors(false);
			BuilderManager.TeleportBuilderToSector(GetSector(0));
			InitNearestSectors();
			InitHub(planet);


			MonoBehaviourFactory.Build(() => gameObject.AddComponent<PlanetSectorSelection>());
			MonoBehaviourFactory.Build(() => gameObject.AddComponent<PlanetSectorSwapper>());

			InitDefenceBuildings(planet);

			InitTargetType(false);
		}
	}
}
