/*
 * Declares lookups over game data tables: buildings, units, spells, weapons, islands, leagues,
 * chests, obstacles, decorations and gem or gold conversions. Entries are fetched by unique id and
 * level, by town hall level or by a string key. Initialize is the only setup method, and
 * ResourceMap is the type used for costs, production, capacity and rewards.
 */
using System.Collections.Generic;
using ru.albevex.orbix.external.models;

namespace ru.albevex.orbix.world.common
{
	public interface IGameDataManager {
		void Initialize ();
		/// <summary>
		/// Generic over BuildingData, so callers name the concrete subclass they want back; the
		/// constraint only guarantees a BuildingData.
		/// </summary>
		T GetBuildingData<T> (int uniqueId, int level) where T : BuildingData;
		T GetLastBuildingData<T> (int uniqueId) where T : BuildingData;
		List<KeyValuePair<BuildingData,int>> GetUnlockBuildings(int level);
		Dictionary<string, LocalizationData > GetLocalizationData ();
		/// <summary>
		/// These two lookups both take the building type as an int plus a town hall level. One
		/// returns the town hall level needed for a given building count, the other returns a
		/// count.
		/// </summary>
		int GetTHLevelForBuilding (int buildingType, int buildingsCount, int currentTH);
		int GetBuildingsCountForTHLevel (int buildingType, int currentTH);
		/// <summary>
		/// Numeric settings are looked up by string name and returned as float; GetAttackData
		/// follows the same pattern.
		/// </summary>
		float GetCommonData ( string field );
		ChestTypeData GetSpaceship (int id);
		/// <summary>
		/// Chest generation data by town hall level comes in three forms: a dictionary keyed by
		/// int, a single entry by id, or a list for buying.
		/// </summary>
		Dictionary<int, ChestGenData> GetChestGen (int thLvl);
		ChestGenData GetChestGenDate (int thLvl, int id);
		List<ChestGenData> GetChestGenForBuy (int thLvl);
		ResourceMap GetIslandCost (int islandNumber);
		ResourceMap GetBuildingCost (BuildingData building);
		float GetAttackData (string key);
		BuildingData GetFirstBuildingOfType (int uniqueId);
		List<TreasureData> GetTreasures ();
		List<ShieldData> GetShields ();
		ShieldData GetShield (int id);
		TeleportCostData GetTeleportCostData (int thlvl);
		List<SpellData> GetSpells ();
		int GetAvailableSectorsAmount(int thLevel);
		ObstacleData GetObstacleData (int id);
		List<FrontDecorationData> GetFrontDecorations ();
		List<BackDecorationData> GetBackDecorations ();
		List<ObstacleData> GetObstacles ();
		ResourceMap GetObstacleRemovalCost (int id);
		ResourceMap GetObstacleReward (int id);
		ResourceMap GetProduction (BuildingData building);
		ResourceMap GetCapacity (BuildingData building);
		UnitData GetUnit (int id, int level);
		SpellData GetSpell (int id, int level);
		UnitData GetUnitLastLevel (int id);
		List<UnitData> GetAllUnits (int[] levels);
		List<SpellData> GetAllSpells (int[] levels);
		List<SpellData> GetAllSpells ();
		List<WeaponData> GetAllDefenceWeapon(int[] levels);
		int GetMaxDefenceWeaponId ();
		List<WeaponData> GetAllWeaponForBuilding(int buildingId, int[] weaponLevels);
		BuildingData GetBuildingDataForWeapon(int weaponId, int[] weaponLevels);
		List<UnitData> GetAllUnits ();
		/// <summary>
		/// Both unit max-level lookups take researcher and barracks levels as inputs.
		/// </summary>
		List<UnitData> GetMaxLevelsUnits(int researcherLevel, int barracksLevel);
		UnitData GetMaxLevelsUnit(int id, int researcherLevel, int barracksLevel);
		List<UnitData> GetAllLevelsUnit(int id);
		DefenseBuildingData GetDefenseBuildingOfWeaponId(int weaponId);

		/// <summary>
		/// Caps derived from town hall level: troop capacity, the unit and spell lists, and an
		/// alchemist value.
		/// </summary>
		int GetMaxTroopCapacityFromTHLvl(int thLvl);
		List<UnitData> CalculateMaxUnitsFromTHLvl(int thLvl );
		List<SpellData> CalculateMaxSpellsFromTHLvl( int thLvl );
		int CalculateMaxAlchemistFromTHLvl( int thLvl );

		int GetMaxLevelUnit(int id);
		int GetMaxLevelSpell(int id);
		int GetMaxLevelWeapon (int id);
		int GetMaxLevelIsland ();
		ResourceMap GetUnitCost(int unit, int level);
		List<UpgradesData> GetUnitsUpgrades (int[] unitLevels);
		CoreActivationCostData GetCoreActivationCostData(int THLevel);
		/// <summary>
		/// Spell level steps start from an existing SpellData: GetLastLevelSpellData,
		/// GetNextLevelSpellData and, further down, GetPredLevelSpellData.
		/// </summary>
		SpellData GetLastLevelSpellData (SpellData data);
		SpellData GetNextLevelSpellData (SpellData data);
		SpellData GetSpellLastLevel (int id);
		int GetLevelByExp(int exp);
		/// <summary>
		/// level defaults to 1 when omitted.
		/// </summary>
		WeaponData GetWeapon (int id ,int level = 1);
		WeaponData GetWeaponLastLvl (int id);
		int GetMinLvlBuildingForWeapon(int weaponId, int buildingUniqueId);
		List<LootData> GetLoots ();
		List<ExpLevelsData> GetExpList(); 
		/// <summary>
		/// League bonus and league data are both looked up by int rank; GetLeaguesCount returns an
		/// int.
		/// </summary>
		ResourceMap GetLeagueBonus(int rank);
		LeagueData GetLeagueData (int rank);
        int GetLeaguesCount ();

		SpellData GetPredLevelSpellData (SpellData data);

		IslandData GetIsland (int lvl);

		IslandData GetLastLvlIsland ();
		BuffData GetBuffData (string name);

		int GetPeasantsCount (int THLevel);

		List<TargetTypeEnum> GetPriorityTargets(int id);

		/// <summary>
		/// ResourceToGem and TimeToGem come back as whole lists, while PriceToGoldData is fetched
		/// per level.
		/// </summary>
		List<ResourceToGemData> GetResourceToGem ();

		List<TimeToGemData> GetTimeToGem ();

		PriceToGoldData GetPriceToGoldData (int lvl);

		string GetSmallShipIcon (int id);
	}
}
