/*
 * Keeps a player's profile state in step with the buildings on the player's planet, and reports
 * changes through optional Action callbacks fired with TryCall. The state covers gems, cups, level
 * and experience, resources, storage capacities, and unit, spell, weapon and island levels.
 * Subclasses supply the profile through GetProfile. Resource changes are spread over the town hall
 * and the storage buildings, and the profile then takes only the part that was actually stored or
 * removed. Initialize must run after injection and after the planet has its buildings. It caches
 * the town hall, pushes resources into the buildings and rebuilds level and experience from the
 * profile's stored experience total.
 */
namespace ru.albevex.orbix.world.managers
{
    using Assets.Common.Extensions;
    using generated.com.albevex.orbix.messages.client;
    using generated.com.albevex.payment.messages;
    using IoC;
    using ru.albevex.orbix.depend;
    using ru.albevex.orbix.external.models;
    using ru.albevex.orbix.network;
    using ru.albevex.orbix.settings;
    using ru.albevex.orbix.world;
    using ru.albevex.orbix.world.BuildingHints;
    using ru.albevex.orbix.world.common;
    using ru.albevex.orbix.world.model;
    using ru.albevex.orbix.world.model.buildings;
    using ru.albevex.orbix.world.model.sectors;
    using ru.albevex.orbix.world.utils;
    using Albevex.Serialization;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;

    /// <summary>
    /// Shared base for profile managers. Subclasses decide which profile is used through
    /// GetProfile, and most members here read or write that profile directly.
    /// </summary>
    public abstract class BaseUserProfileManager : IInitialize, IProfileManager
    {
        public Action<int> OnExperienceVariation { get; set; }
        public Action<int> OnMaxExperienceVariation { get; set; }
        public Action<int> OnRatingVariation { get; set; }
        public Action<int, bool> OnLevelVariation { get; set; }
        public Action<int> OnGemVariation { get; set; }
        public Action<int> OnCupsVariation { get; set; }
        public Action<int> OnChangeClanLevel { get; set; }
        public Action<string> OnDisplayNameChanged { get; set; }
        public Action<string> OnClanNameVariation { get; set; }
        public Action<ResourceType, int> OnResourceVariation { get; set; }
        public Action<ResourceMap> OnMaxResourceVariation { get; set; }
        public Action<ResourceMap> OnMaxResourceVariationDelta { get; set; }
        public Action<ResourceType, int> OnHomeProductionVariation { get; set; }
        public Action<List<ResourceType>> OnUnlockedResourceTypeVariation { get; set; }
        public Action<int> OnLeagueVariation { get; set; }
        /// <summary>
        /// Total capacity per resource type, summed from the storage buildings and the town hall by
        /// ChangeCapacityValue. The constructor and Clear fill it with a zero entry for every known
        /// resource type.
        /// </summary>
        public ResourceMap StorageCapacities { get; set; }
        /// <summary>
        /// Filled lazily by SetBufferTownHall. If the planet has no town hall it stays null, so
        /// each read of Townhall searches the planet again.
        /// </summary>
        private TownhallBuilding bufferTownhall;

        public TownhallBuilding Townhall
        {
            get
            {
                if (this.bufferTownhall == null)
                {
                    SetBufferTownHall();
                }
                return this.bufferTownhall;
            }
        }

        /// <summary>
        /// Lazily cached like the town hall, and it also stays null while the planet has no
        /// alchemist.
        /// </summary>
        private AlchemistBuilding bufferAlchemist;

        private AlchemistBuilding Alchemist
        {
            get
            {
                if(this.bufferAlchemist == null)
                {
                    SetBufferAlchemist();
                }
                return this.bufferAlchemist;
            }
        }

        /// <summary>
        /// Injected properties are set only after construction, so the constructor must not use
        /// them. It builds only the storage capacity map.
        /// </summary>
        [Inject]
        public IConnection MainConnection { protected get; set; }
        [Inject]
        public IGameDataManager GameDataManager { protected get; set; }
        [Inject]
        public IGameManager GameManager { protected get; set; }
        [Inject]
        public IProfiles Profiles { protected get; set; }
        [Inject]
        public ITopsDataManager TopsDataManager { protected get; set; }
        [Inject]
        public ISoundManager SoundManager { protected get; set; }
        [Inject]
        public IPlatformDependent PlatformDependent { private get; set; }
        [Inject]
        public IHintsController HintsController { protected get; set; }

        public BaseUserProfileManager()
        {
            InitStorageCapacities();
        }

        public abstract IUserProfile GetProfile();
        
        public abstract string GetTypeName();

        public IUserPlanet GetPlanet()
        {
            return GetProfile().Planet;
        }

        public int GetGems()
        {
            return GetProfile().Gems;
        }

        /// <summary>
        /// Plays the gems-in or gems-out sound unless the delta is zero or sound is turned off, so
        /// ChangeGems(0) only pushes the current total to listeners. Outside edit mode the total
        /// may go below zero; in edit mode it is clamped to zero.
        /// </summary>
        public void ChangeGems(int deltaGems, bool useSound = true)
        {
            if (deltaGems != 0 && useSound)
            {
                SoundManager.PlayOnce(deltaGems < 0 ? SoundTrigger.GEMS_OUT : SoundTrigger.GEMS_IN, true);
            }
            GetProfile().Gems += deltaGems;
            if (Settings.IS_EDIT_MODE && GetProfile().Gems < 0)
            {
                GetProfile().Gems = 0;
            }
            OnGemVariation.TryCall(GetProfile().Gems);
        }

        public void ChangeCups(int val)
        {
            GetProfile().Cups = val;
            OnCupsVariation.TryCall(val);
        }

        /// <summary>
        /// In the editor, gems are credited at once and the purchase is reported to the server.
        /// Otherwise a store payment starts for the treasure's product id, and gems are credited
        /// only when the callback reports result 0 and orderType 0. The amount credited is the
        /// callback's count, not deltaGems.
        /// </summary>
        public void UseTreasure(byte typeId, int deltaGems)
        {
            if (Application.isEditor)
            {
                ChangeGems(deltaGems);
                MainConnection.SendMessage(new BuyTreasure() { treasureTypeId = typeId });
            }
            else
            {
                List<TreasureData> list = GameDataManager.GetTreasures();
                TreasureData itemTreasure = list.Find(x => x.TypeID == typeId);

                PlatformDependent.Billing.Payment(itemTreasure.GoogleID, delegate(VerifyPaymentResult cmd)
                {
                    if (cmd.result == 0 && cmd.orderType == 0)
                    {
                        ChangeGems(cmd.count);
                    }
                });
            }
        }

        private void InitStorageCapacities()
        {
            StorageCapacities = new ResourceMap();
            foreach (ResourceType type in ResourceType.ResourceTypes.Values)
            {
                StorageCapacities.Add(type, 0);
            }
        }

        /// <summary>
        /// Resets only the locally tracked level, experience and capacities. The profile is left as
        /// it is and no callbacks fire.
        /// </summary>
        public void Clear()
        {
            level = 0;
            experience = 0;
            InitStorageCapacities();
        }

        public virtual void OnInject()
        {
        }

        public virtual void Initialize()
        {
            // Must come before LoadResource, because ChangeResourceValue puts incoming resources
            // into the town hall first.
            SetBufferTownHall();
            LoadResource();
            // A zero delta skips the sound and only tells listeners the current gem count.
            ChangeGems(0);
            OnDisplayNameChanged.TryCall(GetDisplayName());
            
            // The level is rebuilt from level 1 by replaying the profile's total experience. For
            // example, if the helper returned 100 for level 2 and 200 for level 3, a stored 250
            // would give level 2 with 150 experience.
            level = 1;
            experience = 0;
            OnMaxExperienceVariation.TryCall(UserProfileHelper.GetMaxExperienceForLevel(level + 1));
            OnLevelVariation.TryCall(level, false);

            // Notification is off, so this replay never requests a level-up banner.
            AddExperience(GetProfile().Experience, false);
            UserProfileHelper.GetLevelOfExp(GetProfile().Experience);

            OnRatingVariation.TryCall(GetRating());
            ChangeCups(GetCups());
            OnLeagueVariation.TryCall(GetProfile().LeagueId);
            OnClanNameVariation.TryCall(GetProfile().ClanName);
        }

        public void CheckClanLevel(int level)
        {
           OnChangeClanLevel.TryCall(level);
        }

        /// <summary>
        /// Empties every building by draining each resource with isStart true, which leaves the
        /// profile amounts untouched. It then rebuilds the capacities from the storages and the
        /// town hall. Finally LoadResource puts the profile amounts back into the buildings under
        /// the new capacities.
        /// </summary>
        public void ResetResourcs()
        {
            foreach (ResourceType resourceType in ResourceType.ResourceTypes.Values)
            {
                ChangeResourceValue(resourceType, -GetProfile().GetResources()[resourceType], true);
                OnResourceVariation.TryCall(resourceType, 0);
            }
            // An empty map has no keys, so every nonzero capacity added below is reported again as
            // an unlocked resource type.
            StorageCapacities = new ResourceMap();
            
            var profile = GetProfile();
            List<IBuilding> storages = profile.Planet.GetBuildings(typeof (StorageBuilding));
            foreach (var building in storages)
            {
                ChangeCapacityValue(((StorageBuilding) building).GetStorageCapacity());
            }
            ChangeCapacityValue(Townhall.GetStorageCapacity());
            LoadResource();

        }

        /// <summary>
        /// A resource type counts as unlocked when its capacity is missing or zero before this
        /// delta and the delta for it is nonzero. For example, gold at 0 plus 500 unlocks gold. A
        /// second storage adding another 500 does not, and the capacity becomes 1000.
        /// </summary>
        public virtual void ChangeCapacityValue(ResourceMap deltaResourceMap)
        {
            // This has to be computed before the capacities are added, or no type would ever
            // appear to have been at zero.
            var unlockedCurrencies = deltaResourceMap.Where(res => (!StorageCapacities.ContainsKey(res.Key) || StorageCapacities[res.Key] == 0) && res.Value != 0).Select(res => res.Key).ToList();
            StorageCapacities += deltaResourceMap;

            if (unlockedCurrencies.Count > 0)
            {
                OnUnlockedResourceTypeVariation.TryCall(unlockedCurrencies);
            }

            OnMaxResourceVariation.TryCall(StorageCapacities);
            OnMaxResourceVariationDelta.TryCall(deltaResourceMap);
        }

        /// <summary>
        /// Each resource is first reported to listeners at the profile amount, then placed into the
        /// buildings with isStart true, so the profile is not increased a second time.
        /// </summary>
        protected virtual void LoadResource()
        {
            foreach (ResourceType resourceType in ResourceType.ResourceTypes.Values)
            {
                OnResourceVariation.TryCall(resourceType, GetResourceValue(resourceType));
                ChangeResourceValue(resourceType, GetResourceValue(resourceType), true);
            }
        }

        public void ChangeHomeProduction(ResourceType type, int newValue)
        {
            OnHomeProductionVariation.TryCall(type, newValue);
        }

        /// <summary>
        /// The local level and experience are derived from the profile's experience total in
        /// Initialize, and they change only through AddExperience and Clear.
        /// </summary>
        int level;
        int experience;

        public int GetResourceValue(ResourceType type)
        {
            // Returns 0 when there is no profile, instead of reading from one.
            if (GetProfile() == null) return 0;
            return GetProfile().GetResourceValue(type);
        }

        public ResourceMap GetStored()
        {
            return GetProfile().GetResources();
        }

        /// <summary>
        /// Each amount goes through ChangeResourceValue, so the profile gains only what the
        /// buildings could hold. Any overflow returned there is dropped.
        /// </summary>
        public void ChangeStored(ResourceMap map)
        {
            foreach (var pair in map)
            {
                ChangeResourceValue(pair.Key, pair.Value);
            }
        }

        public virtual void LootResource(ResourceType resourceType, int delta)
        {
            
        }

        /// <summary>
        /// Gains fill the town hall first and then the storages, while losses drain the storages
        /// first and then the town hall. Each building returns the part it could not take. For
        /// example, with +300 gold, a town hall with room for 100 returns 200, and a storage with
        /// room for 150 leaves 50. The profile then rises by 250 and 50 is returned. With isStart
        /// true only the buildings change.
        /// </summary>
        public virtual Single ChangeResourceValue(ResourceType resourceType, int delta, Boolean isStart = false)
        {
            var initialDelta = delta;
            var deltaIsPositive = delta > 0;

            // Reading Townhall here also fills the lazy cache on first use.
            if (deltaIsPositive && !Equals(Townhall, null))
            {
                delta = Townhall.ChangeResourceStored(delta, resourceType);
            }

            List<IBuilding> localBuildings = GetPlanet().GetBuildings(resourceType.StorageBuildingType);
            if (localBuildings != null)
            {
                foreach (StorageBuilding localBuilding in localBuildings)
                {
                    delta = localBuilding.ChangeResourceStored(delta, resourceType);
                }
            }
            if (!deltaIsPositive && !Equals(Townhall, null))
            {
                delta = Townhall.ChangeResourceStored(delta, resourceType);
            }
            if (!isStart)
            {
                // initialDelta - delta is the amount the buildings actually absorbed or gave up,
                // so the profile never goes past what the buildings hold.
                int newResourceValue = GetProfile().GetResourceValue(resourceType) + (initialDelta - delta);
                GetProfile().SetResourceValue(resourceType, newResourceValue);
                OnResourceVariation.TryCall(resourceType, newResourceValue);
            }
            return delta;
        }

        /// <summary>
        /// Adds production times the boost multiplier for one building of each production type that
        /// makes this resource. A building producing 20 with a multiplier of 2 adds 40.
        /// </summary>
        public int GetResourceProductRate(ResourceType resType)
        {
            int val = 0;
            var buildTypes = BuildingType.GetProductionBuildingsByResource(resType);

            foreach (var buildType in buildTypes)
            {
                var prodBuilding = GetPlanet().GetBuilding(buildType) as ProductionBuilding;

                if (prodBuilding != null)
                {
                    val += prodBuilding.GetResourceProduction()[resType]*prodBuilding.GetProductionBoostMultiplier();
                }
            }

            return val;
        }

        /// <summary>
        /// Sums this resource's capacity over one building of each storage type. A storage without
        /// an entry for the resource adds 0, because TryGetValue leaves max at 0.
        /// </summary>
        public int GetResourceStorageVolume(ResourceType resType)
        {
            int val = 0;
            var buildTypes = BuildingType.GetStorageBuildingsByResource(resType);

            foreach (var buildType in buildTypes)
            {
                var prodBuilding = GetPlanet().GetBuilding(buildType) as StorageBuilding;

                if (prodBuilding != null)
                {
                    var cap = prodBuilding.GetStorageCapacity();
                    int max = 0;
                    cap.TryGetValue(resType, out max);
                    val += max;
                }
            }

            return val;
        }

        /// <summary>
        /// The server is told first, then the resources and the gem price are applied locally
        /// without waiting for a reply. The full gem price is taken whatever amount ChangeStored
        /// manages to place.
        /// </summary>
        public void BuyResources(ResourceMap resources, int gemPrice)
        {
            MainConnection.SendMessage(new BuyResource() { resources = resources.ToServerArray() });
            ChangeStored(resources);
            ChangeGems(-gemPrice);
        }

        /// <summary>
        /// Returns true as soon as any army camp has units. Only when every camp is empty does the
        /// clan castle's unit list decide the result.
        /// </summary>
        public bool HasTrainedUnits()
        {
            var armyCamps = GetPlanet().GetBuildings(BuildingType.ArmyCamp).ConvertAll(item => (IArmyCampBuilding)item);

            foreach (var camp in armyCamps)
            {
                if (camp.Units.Count != 0)
                {
                    return true;
                }
            }

            var clanCastle = GetPlanet().GetBuilding(BuildingType.ClanCastle) as ClanCastleBuillding;
            return clanCastle.Units.Count == 0 ? false : true;
        }

        /// <summary>
        /// Counts every copy of this unit id across all army camps, and returns 0 when the planet
        /// has no camps.
        /// </summary>
        public int GetTrainedUnitCount(int id)
        {
            var armyCamps = GetPlanet().GetBuildings(BuildingType.ArmyCamp);
            if (armyCamps != null && armyCamps.Count > 0)
            {
                var armyCampsList = armyCamps.ConvertAll(item => (IArmyCampBuilding)item);
                int count = 0;
                foreach (var camp in armyCampsList)
                {
                    count += camp.Units.Count(unit => unit == id);
                }
                return count;
            }
            return 0;
        }

        /// <summary>
        /// Removes a single unit from the first camp that holds it and returns that camp, or null
        /// when no camp has the id.
        /// </summary>
        public IArmyCampBuilding RemoveUnitFromArmyCamp(int id)
        {
            var armyCamps = GetPlanet().GetBuildings(BuildingType.ArmyCamp).ConvertAll(item => (IArmyCampBuilding)item);

            foreach (var camp in armyCamps)
            {
                if (camp.Units.Contains(id))
                {
                    camp.RemoveUnit(id);
                    return camp;
                }
            }

            return null;
        }

        public void AcceptTroopsDonation(int id)
        {
            var clanCastle = GetPlanet().GetBuilding(BuildingType.ClanCastle) as ClanCastleBuillding;
            clanCastle.AddUnit(id);
        }

        public int GetProfileId()
        {
            return GetProfile().ProfileId;
        }

        /// <summary>
        /// Only the profile name changes here; OnDisplayNameChanged does not fire.
        /// </summary>
        public void SetDisplayName(String newName)
        {
            GetProfile().Name = newName;
        }

        public string GetDisplayName()
        {
            return GetProfile().Name;
        }

        public int GetCups()
        {
            return GetProfile().Cups;
        }

        /// <summary>
        /// Compares the stored amount with the summed capacity, so this is true only when the total
        /// has reached the total capacity of all storages.
        /// </summary>
        public bool IsAllStoragesFull(ResourceType resource)
        {
            return GetStored()[resource] >= StorageCapacities[resource];
        }

        public int GetLevel()
        {
            return level;
        }

        public int GetExperience()
        {
            return experience;
        }

        /// <summary>
        /// Carries experience over across several level-ups in one call. For example, at level 1
        /// with 90 experience, adding 30 with a level-2 cap of 100 leaves 20 at level 2. The level
        /// callbacks fire only when the level changed, while the experience callback always fires.
        /// </summary>
        public void AddExperience(int count, bool withNotification = true)
        {
            int maxExperience = UserProfileHelper.GetMaxExperienceForLevel(level + 1);

            int exp = experience + count;

            int deltaLevel = 0;

            while (exp >= maxExperience)
            {
                exp -= maxExperience;
                ++deltaLevel;
                maxExperience = UserProfileHelper.GetMaxExperienceForLevel(level + deltaLevel + 1);
            }

            level += deltaLevel;

            experience = exp;

            if (deltaLevel != 0)
            {
                OnMaxExperienceVariation.TryCall(UserProfileHelper.GetMaxExperienceForLevel(level + 1));
                // The flag is true only when notification is on and the level before this gain was
                // below the MaxExpLevelWithBanner value from common data.
                OnLevelVariation.TryCall(level, level - deltaLevel < GameDataManager.GetCommonData("MaxExpLevelWithBanner") && withNotification);
            }
            OnExperienceVariation.TryCall(experience);
        }

        public int GetRating()
        {
            return GetProfile().Rating;
        }

        /// <summary>
        /// Changes the profile rating only; OnRatingVariation does not fire.
        /// </summary>
        public void ChangeRaiting(int delta)
        {
            GetProfile().Rating += delta;
        }

        /// <summary>
        /// Takes the first non-null town hall in the list. When there are none, the cache stays
        /// null.
        /// </summary>
        private void SetBufferTownHall()
        {
            IUserPlanet planet = GetPlanet();
            List<IBuilding> buildings = planet.GetBuildings(BuildingType.TownHall);
            if (buildings != null)
            {
                foreach (IBuilding building in planet.GetBuildings(BuildingType.TownHall))
                {
                    bufferTownhall = (TownhallBuilding)building;
                    if (bufferTownhall != null)
                    {
                        break;
                    }
                }
            }
        }

        private void SetBufferAlchemist()
        {
            IUserPlanet planet = GetPlanet();
            List<IBuilding> buildings = planet.GetBuildings(BuildingType.Alchemist);
            if (buildings != null)
            {
                foreach (IBuilding building in buildings)
                {
                    bufferAlchemist = (AlchemistBuilding)building;
                    if (bufferAlchemist != null)
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Falls back to alchemist level 1 when there is no alchemist. GetManaOfLevel returns 10
        /// for every level, so the result is the same either way.
        /// </summary>
        public int GetMana()
        {
            return GetManaOfLevel(Alchemist != null ? Alchemist.GetLevel() : 1);
        }

        public int GetManaOfLevel(int alchemistLevel)
        {
            return 10;
        }

        /// <summary>
        /// Looks up the island definition for the profile's current island level and returns its
        /// maximum HP.
        /// </summary>
        public int GetCurrentLevelIslandHp()
        {
            int lv = GetIslandLevel();
            var island = GameDataManager.GetIsland(lv);
            return island.MaxHP;
        }


        public int GetLeagueRank()
        {
            if (GetProfile() != null)
            {
                return GetProfile().LeagueId;
            }
            return 0;
        }

        /// <summary>
        /// Ids beyond the end of the level array count as level 1. For example, with three entries,
        /// id 5 gives 1.
        /// </summary>
        public int GetUnitLevel(int unitId)
        {
            int[] unitLevels = GetUnitsLevelMap();
            return unitLevels.Length > unitId ? unitLevels[unitId] : 1;
        }

        public int GetWeaponLevel(int weaponId)
        {
            int[] levels = GetWeaponLevelMap();
            return levels.Length > weaponId ? levels[weaponId] : 1;
        }

        public int[] GetWeaponLevelMap()
        {
            return GetProfile().WeaponLevels;
        }

        public int GetIslandLevel()
        {
            return GetProfile().IslandLevel;
        }

        public int[] GetUnitsLevelMap()
        {
            return GetProfile().UnitLevels;
        }

        public int[] GetSpellsLevelMap()
        {
            return GetProfile().SpellLevels;
        }

        public void AddUnitLevel(int unitId)
        {
            GetProfile().AddUnitLevel(unitId);
        }

        public void AddSpellLevel(int unitId)
        {
            GetProfile().AddSpellLevel(unitId);
        }

        public void AddWeaponLevel(int weaponId)
        {
            GetProfile().AddWeaponLevel(weaponId);
        }

        /// <summary>
        /// The profile level goes up first, then the planet redraws its islands at the new level.
        /// </summary>
        public void AddIslandLevel()
        {
            GetProfile().AddIslandLevel();
            GetPlanet().UpdateIslands(GetProfile().IslandLevel);
        }

        public void SetUnitLevel(int id, int lvl)
        {
            GetProfile().SetUnitLevel(id, lvl);
        }

        public void SetSpellLevel(int id, int lvl)
        {
            GetProfile().SetSpellLevel(id, lvl);
        }

        public void SetWeaponLevel(int id, int lvl)
        {
            GetProfile().SetWeaponLevel(id, lvl);
        }

        public void SetIslandLevel(int lvl)
        {
            GetProfile().SetIslandLevel(lvl);
            GetPlanet().UpdateIslands(lvl);
        }

        /// <summary>
        /// Reads the spell levels through the profile's own manager, with the same level-1 fallback
        /// for ids past the end of the array.
        /// </summary>
        public int GetCurrentLevelSpell(int id)
        {
            if (GetProfile().GetProfileManager().GetSpellsLevelMap().Length > id)
            {
                return GetProfile().GetProfileManager().GetSpellsLevelMap()[id];
            }
            else
            {
                return 1;
            }
        }

        /// <summary>
        /// Layer 0 looks the id up as a planet sector, and any other layer looks it up as an
        /// island. Only the upgrade boost uses the building found there.
        /// </summary>
        public void UseFriendHelp(FriendBoostItem item)
        {
            IUserPlanet planet = GetPlanet();
            PlanetSector sector = null;
            IBuilding building = null;
            if (item.layer == 0)
            {
                sector = planet.GetSectorById(item.sectorId);
            }
            else
            {
                sector = planet.GetIslandById(item.sectorId);
            }

            if (sector != null)
            {
                building = sector.GetBuilding();
            }

            switch (item.operation)
            {
                // Resets the underground source with this id, if the planet has one of that type.
                case FriendBoostTypeEnum.GENERATE_UNDERGROUND_SOURCE: 
                PlanetUndergroundSource undergroundSource = planet.GetUndergroundSource(item.sectorId) as PlanetUndergroundSource;
                if (undergroundSource != null)
                {
                    undergroundSource.ReSetSource();
                }
                break;
                // Training boosts change nothing here.
                case FriendBoostTypeEnum.BOOST_TRAINING: 
                break;
                case FriendBoostTypeEnum.BOOST_UPGRADE:
                // The boost is applied only when the building has a PB informer hint. Both the
                // hint and the building then receive the boosted seconds, so the two stay in step.
                if (building != null)
                {
                    var informer = HintsController.GetHintInformer(building.GetGameObject()) as src.PlanetTooltips.PBInformer;
                    if (informer != null)
                    {
                        informer.Boost(item.secondsBoosted);
                        building.BoostAction(item.secondsBoosted);
                    }
                }
                break;
            }
        }
    }
}
