/*
 * Specializes the base profile manager for the current user. The profile comes from
 * Profiles.UserProfile and the type name is "User". Initialization runs the base steps, then
 * initializes the tooltips of every production building and saves the profile's league rank.
 */
namespace ru.albevex.orbix.world.managers
{
    using Assets.src.ru.albevex.orbix.world.model.buildings;
    using ru.albevex.orbix.world.common;
    using ru.albevex.orbix.world.model.buildings;

    public class UserProfileManager : BaseUserProfileManager, IUserProfileManager, IProfileManager
    {
        #region public methods

        public override model.IUserProfile GetProfile()
        {
            return Profiles.UserProfile;
        }

        #endregion

        #region BaseProfileManager
        public override string GetTypeName()
        {
            return "User";
        }

        public override void Initialize()
        {
            base.Initialize();
            InitProdactionsTooltips();
            TopsDataManager.SaveLeagueRank(GetProfile().LeagueId);
        }

        #endregion

        #region private methods

        /// <summary>
        /// For each resource type, every building of its production type has its tooltip
        /// initialized. Types with no building list are skipped. The cast requires each such
        /// building to implement IProductionBuilding.
        /// </summary>
        protected void InitProdactionsTooltips()
        {
            var planet = GetPlanet();
            foreach (ResourceType resourceType in ResourceType.ResourceTypes.Values)
            {
                var buildings = planet.GetBuildings(resourceType.ProductionBuildingType);
                if (buildings != null)
                {
                    foreach (var productionBuilding in buildings)
                    {
                        ((IProductionBuilding) productionBuilding).InitTooltip();
                    }
                }
            }
        }

        #endregion
    }
}
