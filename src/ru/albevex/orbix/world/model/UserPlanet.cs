/*
 * Builds the player's home planet from the server Planet structure by running the BasePlanet init
 * steps in a fixed order, and returns the user profile manager as its profile manager.
 */
using generated.com.albevex.orbix.clan.structures;
using generated.com.albevex.orbix.messages.structures;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.selection;
using UnityEngine;

namespace ru.albevex.orbix.world.model
{
    public class UserPlanet : BasePlanet
    {
        [IoC.Inject]
        public IUserProfileManager UserProfileManager { protected get; set; }

        public override void CreateFromStructure(Planet planet, ClanMemberWraperStructure clan)
        {
            // Resets the global time scale to normal speed before building.
            Time.timeScale = 1;
			
            CreateCampLimitsManager();

            BuilderManager.Init(this, gameObject,PlanetType.MAIN.GetCenter());
            InitSectors(planet, true);
            InitIslands(planet, true);
            InitUndergroundSource(planet.undergroundSources);
            InitProductionBuildingsCollectors(planet);
            InitCoreAndAtmosphere(planet);
            InitBattleDeckCamp(planet);
            InitClanCastle(planet, clan);
            InitAlchemist(planet);
            InitBarracks(planet);
            InitShield(planet);
            SetAvailableSectors(false);
            InitBuilderPosition();
            EnvironmentManager.CreateHomePlanetEnvironment(gameObject, this);
            InitNearestSectors();
			InitDefenceBuildings(planet);
			
            // Sector selection and the sector swapper are added only after all sectors and
            // buildings exist; the visited planet gets no swapper.
            MonoBehaviourFactory.Build(() => { return gameObject.AddComponent<PlanetSectorSelection>();});
            MonoBehaviourFactory.Build(() => { return gameObject.AddComponent<PlanetSectorSwapper>();});
            InitTargetType(false);
        }

        public override IProfileManager GetProfileManager()
        {
            return UserProfileManager;
        }
    }
}
