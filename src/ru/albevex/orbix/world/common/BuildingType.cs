/*
 * Defines a fixed catalogue of building kinds. Each kind is one static instance with a numeric id,
 * the class that implements it and a detail category. Every constructor call registers the new
 * instance in two static lookups, one by id and one grouped by category, so the catalogue is
 * complete as soon as the type is first used. Separate maps link kinds to the resource they
 * produce or store, to select and collect sounds, and to battle controller types. Each getter
 * builds its map on its first call. The category checks only compare DetailCategory.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using System.Runtime.CompilerServices;
using Assets.src.ru.albevex.orbix.world.model.buildings;
using Assets.src.ru.albevex.orbix.world.units.BattleUnits.controllersBuildings;
using ru.albevex.orbix.world.model.buildings;
using ru.albevex.orbix.world.units;

namespace ru.albevex.orbix.world.common
{
    public class BuildingType{
		/// <summary>
		/// Id-to-instance registry filled by the constructor. Static field initializers run in
		/// textual order, so this field and BuildingsByCategory must stay declared above the static
		/// instances. If they were moved below them, the constructor would hit a null dictionary
		/// and the type initializer would fail.
		/// </summary>
		public static Dictionary<int, BuildingType> buildings = new Dictionary<int, BuildingType>();
	    /// <summary>
	    /// Holds the instances grouped by category in declaration order. For example, the
	    /// Production list ends up as GoldMine, FishFarm, BreadFarm, MeatFarm, WoodFarm, StoneFarm,
	    /// IronFarm.
	    /// </summary>
	    public static readonly Dictionary<DetailBuildingCategory, List<BuildingType>> BuildingsByCategory = new Dictionary<DetailBuildingCategory, List<BuildingType>>();

        public int BuildingTypeId { get; private set; }
        /// <summary>
        /// Several kinds share one class. All seven production kinds use ProductionBuilding, and
        /// Island and DecorBuilding both use the base Building.
        /// </summary>
        public System.Type BuildingClass { get; private set; }
        public DetailBuildingCategory DetailCategory { get; private set; }
               
        /// <summary>
        /// TownHall is in the Storage category, so IsStorage is true for it. It is also mapped to
        /// Gold in the storage map.
        /// </summary>
        public static readonly BuildingType TownHall = new BuildingType(100, typeof(TownhallBuilding), DetailBuildingCategory.Storage);
	    
		public static readonly BuildingType GoldMine = new BuildingType(101, typeof(ProductionBuilding), DetailBuildingCategory.Production);
	    public static readonly BuildingType FishFarm = new BuildingType(103, typeof(ProductionBuilding), DetailBuildingCategory.Production);
	    public static readonly BuildingType BreadFarm = new BuildingType(104, typeof(ProductionBuilding), DetailBuildingCategory.Production);
	    public static readonly BuildingType MeatFarm = new BuildingType(105, typeof(ProductionBuilding), DetailBuildingCategory.Production);
		public static readonly BuildingType WoodFarm = new BuildingType(106, typeof(ProductionBuilding), DetailBuildingCategory.Production);
	    public static readonly BuildingType StoneFarm = new BuildingType(107, typeof(ProductionBuilding), DetailBuildingCategory.Production);
		public static readonly BuildingType IronFarm = new BuildingType(108, typeof(ProductionBuilding), DetailBuildingCategory.Production);

	    public static readonly BuildingType GoldStorage = new BuildingType(102, typeof(StorageBuilding), DetailBuildingCategory.Storage);
		public static readonly BuildingType WoodStorage = new BuildingType(109, typeof(StorageBuilding), DetailBuildingCategory.Storage);
	    public static readonly BuildingType StoneStorage = new BuildingType(110, typeof(StorageBuilding), DetailBuildingCategory.Storage);
		public static readonly BuildingType IronStorage = new BuildingType(111, typeof(StorageBuilding), DetailBuildingCategory.Storage);
	    public static readonly BuildingType FishStorage = new BuildingType(112, typeof(StorageBuilding), DetailBuildingCategory.Storage);
	    public static readonly BuildingType BreadStorage = new BuildingType(113, typeof(StorageBuilding), DetailBuildingCategory.Storage);
	    public static readonly BuildingType MeatStorage = new BuildingType(114, typeof(StorageBuilding), DetailBuildingCategory.Storage);

	    /// <summary>
	    /// Defense ids run from 201 to 208, with 203 taken by Island. TeslaTower is the only one of
	    /// them with its own building class.
	    /// </summary>
	    public static readonly BuildingType ArcherTower = new BuildingType(201, typeof(DefenseBuilding), DetailBuildingCategory.Defense);
	    public static readonly BuildingType MortarTower = new BuildingType(202, typeof(DefenseBuilding), DetailBuildingCategory.Defense);
	    public static readonly BuildingType AirTower = new BuildingType(204, typeof(DefenseBuilding), DetailBuildingCategory.Defense);
	    public static readonly BuildingType TeslaTower = new BuildingType(205, typeof(TeslaTowerBuilding), DetailBuildingCategory.Defense);
	    public static readonly BuildingType GatlingTower = new BuildingType(206, typeof(DefenseBuilding), DetailBuildingCategory.Defense);
	    public static readonly BuildingType MageTower = new BuildingType(207, typeof(DefenseBuilding), DetailBuildingCategory.Defense);
	    public static readonly BuildingType SawTower = new BuildingType(208, typeof(DefenseBuilding), DetailBuildingCategory.Defense);

	    public static readonly BuildingType ArmyCamp = new BuildingType(301, typeof(ArmyCampBuilding), DetailBuildingCategory.ArmyCamp);
	    public static readonly BuildingType ClanCastle = new BuildingType(302, typeof(ClanCastleBuillding), DetailBuildingCategory.Clan);

	    public static readonly BuildingType Alchemist = new BuildingType(401, typeof(AlchemistBuilding), DetailBuildingCategory.Alchemist);

	    public static readonly BuildingType Barracks = new BuildingType(402, typeof(BarracksBuilding), DetailBuildingCategory.Barracks);

	    public static readonly BuildingType Armory = new BuildingType(403, typeof(ArmoryBuilding), DetailBuildingCategory.Armory);

	    /// <summary>
	    /// Id 203 lies among the tower ids, but its category is Island. So IsDefense is false for
	    /// it and CanBePlacedOnIsland rejects it.
	    /// </summary>
	    public static readonly BuildingType Island = new BuildingType(203, typeof(Building), DetailBuildingCategory.Island);

		public static readonly BuildingType UnitHub = new BuildingType(303, typeof(UnitHubBuilding), DetailBuildingCategory.UnitHub);

        public static readonly BuildingType DecorBuilding = new BuildingType(501, typeof(Building), DetailBuildingCategory.DecorBuildings);

        /// <summary>
        /// Registers the new instance in both lookups. An id that is already present makes
        /// Dictionary.Add throw, which fails the whole type during static initialization, so each
        /// id must be distinct.
        /// </summary>
        public BuildingType(int buildingTypeId, System.Type buildingClass, DetailBuildingCategory detailCategory)
        {
            BuildingTypeId = buildingTypeId;
            BuildingClass = buildingClass;
			DetailCategory = detailCategory;
            
            buildings.Add(buildingTypeId, this);

            // The first instance of a category creates its list; later instances append to it,
            // keeping declaration order.
            if (!BuildingsByCategory.ContainsKey(detailCategory))
            {
                BuildingsByCategory.Add(detailCategory, new List<BuildingType> {this});
            }
            else
            {
                BuildingsByCategory[detailCategory].Add(this);
            }
        }

        /// <summary>
        /// Both maps stay null until a getter first needs them, and then the matching Init method
        /// fills them.
        /// </summary>
        private static Dictionary<BuildingType, ResourceType> resourceTypeByProductionBuilding;
        private static Dictionary<BuildingType, ResourceType> resourceTypeByStorageBuilding;

        /// <summary>
        /// Maps GoldMine and the six farms to their single output resource. All other kinds have no
        /// entry.
        /// </summary>
        private static void InitResourceTypeByProductionBuilding()
        {
            resourceTypeByProductionBuilding = new Dictionary<BuildingType, ResourceType>();
            
            resourceTypeByProductionBuilding.Add(GoldMine, ResourceType.Gold);
            resourceTypeByProductionBuilding.Add(FishFarm, ResourceType.Fish);
            resourceTypeByProductionBuilding.Add(BreadFarm, ResourceType.Bread);
            resourceTypeByProductionBuilding.Add(MeatFarm, ResourceType.Meat);
            resourceTypeByProductionBuilding.Add(WoodFarm, ResourceType.Wood);
            resourceTypeByProductionBuilding.Add(StoneFarm, ResourceType.Stone);
            resourceTypeByProductionBuilding.Add(IronFarm, ResourceType.Iron);
        }

        private static void InitResourceTypeByStorageBuilding()
        {
            resourceTypeByStorageBuilding = new Dictionary<BuildingType, ResourceType>();

            // Gold has two storage kinds, TownHall and GoldStorage. Every other resource has
            // exactly one.
            resourceTypeByStorageBuilding.Add(TownHall, ResourceType.Gold);
            resourceTypeByStorageBuilding.Add(GoldStorage, ResourceType.Gold);
            resourceTypeByStorageBuilding.Add(FishStorage, ResourceType.Fish);
            resourceTypeByStorageBuilding.Add(BreadStorage, ResourceType.Bread);
            resourceTypeByStorageBuilding.Add(MeatStorage, ResourceType.Meat);
            resourceTypeByStorageBuilding.Add(WoodStorage, ResourceType.Wood);
            resourceTypeByStorageBuilding.Add(StoneStorage, ResourceType.Stone);
            resourceTypeByStorageBuilding.Add(IronStorage, ResourceType.Iron);
        }

        public static ResourceType GetResourceTypeByStorageBuilding(BuildingType building)
        {
            if (resourceTypeByStorageBuilding == null)
            {
                InitResourceTypeByStorageBuilding();
            }
            // Returns null for kinds that store nothing, such as ArcherTower or any production
            // building, instead of throwing.
            return resourceTypeByStorageBuilding.ContainsKey(building) ? resourceTypeByStorageBuilding[building] : null;
        }

        public static ResourceType GetResourceTypeByProductionBuilding(BuildingType building)
        {
            if (resourceTypeByProductionBuilding == null)
            {
                InitResourceTypeByProductionBuilding();
            }
            // Returns null for kinds that produce nothing, for example TownHall or GoldStorage.
            return resourceTypeByProductionBuilding.ContainsKey(building) ? resourceTypeByProductionBuilding[building] : null;
        }

        /// <summary>
        /// Holds the sounds played when a building is selected. InitSelectSounds builds the map on
        /// the first request.
        /// </summary>
        private static Dictionary<BuildingType, SoundTrigger> selectSounds;
        private static void InitSelectSounds()
        {
            selectSounds = new Dictionary<BuildingType, SoundTrigger>();
            selectSounds.Add(GoldMine, SoundTrigger.GoldFarm_Select);
            selectSounds.Add(WoodFarm, SoundTrigger.WoodFarm_Select);
            selectSounds.Add(FishFarm, SoundTrigger.FishFarm_Select);
            selectSounds.Add(StoneFarm, SoundTrigger.StoneFarm_Select);
            selectSounds.Add(BreadFarm, SoundTrigger.BreadFarm_Select);
            selectSounds.Add(IronFarm, SoundTrigger.IronFarm_Select);
            selectSounds.Add(MeatFarm, SoundTrigger.MeatFarm_Select);

            selectSounds.Add(GoldStorage, SoundTrigger.GoldStorage_Select);
            selectSounds.Add(WoodStorage, SoundTrigger.WoodStorage_Select);
            selectSounds.Add(FishStorage, SoundTrigger.FishStorage_Select);
            selectSounds.Add(StoneStorage, SoundTrigger.StoneStorage_Select);
            selectSounds.Add(BreadStorage, SoundTrigger.BreadStorage_Select);
            selectSounds.Add(IronStorage, SoundTrigger.IronStorage_Select);
            selectSounds.Add(MeatStorage, SoundTrigger.MeatStorage_Select);

            selectSounds.Add(ArmyCamp, SoundTrigger.Army_Camp_Select);
            selectSounds.Add(ClanCastle, SoundTrigger.ClanCastle_Select);
            selectSounds.Add(Alchemist, SoundTrigger.Alchemist_Select);
            selectSounds.Add(TownHall, SoundTrigger.TownHall_Select);

            selectSounds.Add(ArcherTower, SoundTrigger.ArcherTower_Select);
            selectSounds.Add(MortarTower, SoundTrigger.Mortar_Select);
            selectSounds.Add(AirTower, SoundTrigger.AirDefense_Select);
            selectSounds.Add(GatlingTower, SoundTrigger.Gatling_Select);
            selectSounds.Add(MageTower, SoundTrigger.MageTower_Select);
            selectSounds.Add(TeslaTower, SoundTrigger.Tesla_Select);
            selectSounds.Add(SawTower, SoundTrigger.tap_circularsaw);

			// UnitHub reuses the ClanCastle select sound.
			selectSounds.Add(UnitHub, SoundTrigger.ClanCastle_Select);
        }
        public static SoundTrigger GetSelectSoundByBuilding(BuildingType building)
        {
            
            if (selectSounds == null)
            {
                InitSelectSounds();
            }
            // Kinds with no entry fall back to the generic click sound instead of failing. These
            // are Barracks, Armory, Island and DecorBuilding.
            return selectSounds.ContainsKey(building) ? selectSounds[building] : SoundTrigger.Gui_Random_Click_Nice_Sound;
        }

        /// <summary>
        /// Holds the sounds for collecting produced resources. Only the seven production kinds have
        /// an entry.
        /// </summary>
        private static Dictionary<BuildingType, SoundTrigger> collectSounds;

        private static void InitCollectSounds()
        {
            collectSounds = new Dictionary<BuildingType, SoundTrigger>();
            collectSounds.Add(GoldMine, SoundTrigger.Tap_Gold);
            collectSounds.Add(FishFarm, SoundTrigger.Tap_Fish);
            collectSounds.Add(BreadFarm, SoundTrigger.Tap_Bread);
            collectSounds.Add(MeatFarm, SoundTrigger.Tap_Meat);
            collectSounds.Add(WoodFarm, SoundTrigger.Tap_Wood);
            collectSounds.Add(StoneFarm, SoundTrigger.Tap_Stone);
            collectSounds.Add(IronFarm, SoundTrigger.Tap_Iron);
        }

        public static SoundTrigger GetCollectSoundByBuilding(BuildingType building)
        {
            if (collectSounds == null)
            {
                InitCollectSounds();
            }
            // Unlike the select lookup, this has no fallback. The indexer throws
            // KeyNotFoundException for any kind outside the production set, so callers must pass a
            // production building.
            return collectSounds[building];
        }

        /// <summary>
        /// Holds the controller types attached to a building for battle, keyed by kind. One kind
        /// may need more than one controller.
        /// </summary>
        private static Dictionary<BuildingType, List<Type>> battleScripts;

        private static void InitBattleScripts()
        {
            
            battleScripts = new Dictionary<BuildingType, List<Type>>();
            battleScripts.Add(ArcherTower, new List<System.Type> {typeof(ArcherTowerController)});
            battleScripts.Add(MortarTower, new List<System.Type> { typeof(MortarTowerController) });
            // SawTower is the only kind given two controllers.
            battleScripts.Add(SawTower, new List<System.Type> { typeof(SawTowerController), typeof(MagnetTowerController)});
            battleScripts.Add(AirTower, new List<System.Type> { typeof(AirDefenseTowerController) });
            battleScripts.Add(MageTower, new List<System.Type> { typeof(MageTowerController) });
            battleScripts.Add(GatlingTower, new List<System.Type> { typeof(GatlingTowerController) });
            battleScripts.Add(TeslaTower, new List<Type>() {typeof(TeslaTowerController)});

            battleScripts.Add(ClanCastle, new List<Type>() { typeof(ClanCastleBattleController)});

            battleScripts.Add(UnitHub, new List<Type>() {typeof(HubBattleController)});
        }

        public static List<System.Type> GetBattleScript(BuildingType buildingType)
        {
            if (battleScripts == null)
            {
                InitBattleScripts();
            }
            // Throws KeyNotFoundException for kinds without battle controllers, such as farms,
            // storages or TownHall. The returned list is the stored instance, so changes to it
            // affect later calls.
            return battleScripts[buildingType];
        }

        public static List<BuildingType> GetStorageBuildingsByResource(ResourceType resType)
        {
            if (resourceTypeByStorageBuilding == null)
            {
                InitResourceTypeByStorageBuilding();
            }
            // Collects the kinds mapped to resType. Trace for Wood: the filter yields WoodStorage,
            // and the next step appends TownHall, giving two kinds. For Gold the filter already
            // yields TownHall and GoldStorage, so nothing is appended and TownHall does not appear
            // twice.
            var storBuildings = resourceTypeByStorageBuilding.Where(keyValuePair => keyValuePair.Value == resType)
                .Select(keyValuePair => keyValuePair.Key).ToList();
            if (resType != ResourceType.Gold)
                storBuildings.Add(TownHall);
            return storBuildings;
        }

        /// <summary>
        /// Returns the kinds that produce resType. For example, Stone gives a one-item list holding
        /// StoneFarm, and a resource with no producer gives an empty list.
        /// </summary>
        public static List<BuildingType> GetProductionBuildingsByResource(ResourceType resType)
        {
            if (resourceTypeByProductionBuilding == null)
            {
                InitResourceTypeByProductionBuilding();
            }
            return resourceTypeByProductionBuilding.Where(keyValuePair => keyValuePair.Value == resType)
                .Select(keyValuePair => keyValuePair.Key).ToList();
        }
        /// <summary>
        /// These Is checks look only at DetailCategory, so they hold for every kind in a category,
        /// whatever its BuildingClass.
        /// </summary>
        public bool IsProduction()
        {
            return DetailCategory == DetailBuildingCategory.Production;
        }
        /// <summary>
        /// True for TownHall as well as for the seven storage kinds.
        /// </summary>
        public bool IsStorage()
        {
            return DetailCategory == DetailBuildingCategory.Storage;
        }
        public bool IsDefense()
        {
            return DetailCategory == DetailBuildingCategory.Defense;
        }
        public bool IsArmyCamp()
        {
            return DetailCategory == DetailBuildingCategory.ArmyCamp;
        }
        public bool IsClanCastle()
        {
            return DetailCategory == DetailBuildingCategory.Clan;
        }
        public bool IsAlchemist()
        {
            return DetailCategory == DetailBuildingCategory.Alchemist;
        }
        public bool IsBarracks()
        {
            return DetailCategory == DetailBuildingCategory.Barracks;
        }
        public bool IsArmory()
        {
            return DetailCategory == DetailBuildingCategory.Armory;
        }
		public bool IsIsland()
        {
            return DetailCategory == DetailBuildingCategory.Island;
        }

        public bool IsHub()
        {
            return DetailCategory == DetailBuildingCategory.UnitHub;
        }

        public bool IsDecorBuilding()
        {
            return DetailCategory == DetailBuildingCategory.DecorBuildings;
        }

        /// <summary>
        /// Accepts kinds in the Defense, ArmyCamp, Clan, Barracks, Alchemist, DecorBuildings,
        /// Armory and UnitHub categories. It rejects Production, Storage (TownHall included) and
        /// Island. An id not registered in buildings makes the indexer throw KeyNotFoundException.
        /// Example: 201 (ArcherTower) gives true, and 106 (WoodFarm) gives false.
        /// </summary>
        public static bool CanBePlacedOnIsland(int id)
        {
            return buildings[id].DetailCategory == DetailBuildingCategory.Defense
                || buildings[id].DetailCategory == DetailBuildingCategory.ArmyCamp
                || buildings[id].DetailCategory == DetailBuildingCategory.Clan
                || buildings[id].DetailCategory == DetailBuildingCategory.Barracks
                || buildings[id].DetailCategory == DetailBuildingCategory.Alchemist
                || buildings[id].DetailCategory == DetailBuildingCategory.DecorBuildings
                || buildings[id].DetailCategory == DetailBuildingCategory.Armory
                || buildings[id].DetailCategory == DetailBuildingCategory.UnitHub;


        }
    }
}
