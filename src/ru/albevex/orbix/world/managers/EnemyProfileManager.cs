/*
 * Profile manager of type "Enemy" that reads the current profile from Profiles and handles enemy
 * storage and looting beyond what the base manager does. Initialize runs the base setup and
 * prepares collected resources and tooltips on production, storage and town hall buildings. It
 * then takes storage capacities from the profile and announces them. LoadResource spreads each
 * resource amount over the town hall and storage buildings and writes the resulting total back.
 * LootResource subtracts looted amounts and records them in the battle stats.
 */
using System.Collections.Generic;
using Assets.Common.Extensions;
using Assets.src.ru.albevex.orbix.world.model.buildings;
using ru.albevex.orbix.attack;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.world.model.buildings;

namespace ru.albevex.orbix.world.managers
{
    public class EnemyProfileManager : BaseUserProfileManager, IEnemyProfileManager
    {
        [IoC.Inject]
        public IBattleStats BattleStats { get; protected set; }

        private Dictionary<int, FriendBoostItem> boostItems = new Dictionary<int, FriendBoostItem>();

        public override IUserProfile GetProfile()
        {
            return Profiles.CurrentProfile;
        }

        public override string GetTypeName()
        {
            return ("Enemy");
        }

        public override void Initialize()
        {
            base.Initialize();
            InitEnemyCollectedResource();
            InitPlanetTooltips();
            
            // For each type where the profile's resource value is non-zero, that value becomes the
            // storage capacity. A zero keeps whatever capacity was already set.
            foreach(ResourceType resource in ResourceType.ResourceTypes.Values)
            {
                var capacity = GetProfile().GetResourceValue(resource);
                if (capacity != 0)
                {
                    StorageCapacities[resource] = capacity;
                }
            }
            
            OnMaxResourceVariation.TryCall(StorageCapacities);

        }

        void InitEnemyCollectedResource()
        {
            IUserPlanet userPlanet = GetPlanet();
            foreach (ResourceType type in ResourceType.ResourceTypes.Values)
            {
                List<IBuilding> buildings = userPlanet.GetBuildings(type.ProductionBuildingType);
                if (buildings != null)
                {
                    // The foreach casts each IBuilding to IProductionBuilding, so a building of
                    // another type in the list throws InvalidCastException.
                    foreach (IProductionBuilding building in buildings)
                    {
                        building.InitEnemyCollectedResource();
                    }
                }
            }
        }

        void InitPlanetTooltips()
        {
            IUserPlanet userPlanet = GetPlanet();
            foreach (ResourceType type in ResourceType.ResourceTypes.Values)
            {
                List<IBuilding> storages = userPlanet.GetBuildings(type.StorageBuildingType);
                if (storages != null)
                {
                    foreach (IStorageBuilding building in storages)
                    {
                        building.InitTooltip();
                    }
                }
                List<IBuilding> productions = userPlanet.GetBuildings(type.ProductionBuildingType);
                if (productions != null)
                {
                    foreach (IProductionBuilding building in productions)
                    {
                        building.InitEnemyTooltip();
                    }
                }
            }
            if (Townhall != null)
            {
                Townhall.InitTooltip();
            }
        }

        protected override void LoadResource()
        {
            foreach (ResourceType type in ResourceType.ResourceTypes.Values)
            {
            	// The amount from GetResourceValue is passed in as the delta. The float total of
            	// what the buildings then hold is truncated to int and stored in the profile.
            	float resource = LoadEnemyResource(type, GetResourceValue(type));
                GetProfile().SetResourceValue(type, (int)resource);
                OnResourceVariation.TryCall(type, (int) resource);
            }
        }

        public float LoadEnemyResource(ResourceType resourceType, int delta)
        {
            float totalAmount = 0f;
        	// Without a town hall the result is 0, so LoadResource sets that resource to zero in
        	// the profile.
        	if (Townhall == null) 
        	{
        		return 0f;
        	}
            // Each building returns a new delta that is handed to the next, town hall first and
            // then storages in list order. Meanwhile totalAmount sums what each building holds
            // after its change.
            delta = Townhall.EnemyChangeResourceStored(delta, resourceType);
	        totalAmount += Townhall.GetStoredAmount(resourceType);

            List<IBuilding> buildings = GetPlanet().GetBuildings(resourceType.StorageBuildingType);
            if (buildings != null)
            {
                foreach (StorageBuilding building in buildings)
                {
                    delta = building.EnemyChangeResourceStored(delta, resourceType);
	                totalAmount += building.GetStoredAmount(resourceType);
                }
            }
	        return totalAmount;
        }

        public override void LootResource(ResourceType resourceType, int delta)
        {
            int amount = GetProfile().GetResourceValue(resourceType);
            // No lower bound is applied here. For example, 500 stored and 120 looted leaves 380,
            // and the full 120 is written to the battle stats even if it exceeds what was stored.
            int newValue = amount - delta;
            GetProfile().SetResourceValue(resourceType, newValue);
            OnResourceVariation.TryCall(resourceType, newValue);
            BattleStats.WriteLoot(resourceType, delta);
        }
    }
}
