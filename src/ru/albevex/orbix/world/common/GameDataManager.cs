/*
 * Builds lookup tables from the game-balance records held by the DataProvider singleton and
 * answers queries over them: building, unit, spell and weapon records by type and level, parsed
 * costs, per-town-hall limits, and caps derived from them. Initialize must run before any getter,
 * and its order matters: InitUnitUpgrades walks the units table that InitUnits fills, and
 * InitPriorityTargets walks the weapons table that InitWeapons fills. Cost strings are parsed into
 * ResourceMap values once, at load time, so most getters only do dictionary lookups. Some getters
 * index dictionaries directly and throw KeyNotFoundException for unknown keys, while others return
 * null, zero, -1 or an empty list.
 */
using System.Collections.Generic;
using System.Linq;
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.settings;
using ru.albevex.orbix.world.utils;
using UnityEngine;

namespace ru.albevex.orbix.world.common
{
	public class GameDataManager : IGameDataManager
	{
		private DataProvider dataProvider;

		/// <summary>
		/// Chest type records keyed by their id; GetSpaceship and GetSmallShipIcon read it.
		/// </summary>
		private Dictionary<int, ChestTypeData> spaceships = new Dictionary<int, ChestTypeData>();

		/// <summary>
		/// Unique building id (built from type and category) mapped to level, then to that level's
		/// record.
		/// </summary>
		private Dictionary<int, Dictionary<int, BuildingData>> buildings;

		/// <summary>
		/// Cache of GetUnlockBuildings results per town hall level, filled lazily and emptied
		/// whenever the limits are reloaded.
		/// </summary>
		private Dictionary<int, List<KeyValuePair<BuildingData, int>>> unlockedBuildings;

		/// <summary>
		/// Unique building id mapped to town hall level, then to the limit record for that level.
		/// </summary>
		private Dictionary<int, Dictionary<int, BuildingLimitData>> buildingsLimits;

		/// <summary>
		/// Reverse index of buildingsLimits: unique building id, then an allowed Max count, then
		/// the set of town hall levels where that Max applies. For example, rows TH1 max 1, TH2 max
		/// 1 and TH3 max 2 give {1: {1, 2}, 2: {3}}.
		/// </summary>
		private Dictionary<int, Dictionary<int, HashSet<int>>> buildingsCountToTHLevel;

		private Dictionary<int, ResourceMap> islandsCost;

		private Dictionary<string, float> commonData;

		/// <summary>
		/// Keyed by the loaded BuildingData records, so lookups must pass records obtained from
		/// this manager.
		/// </summary>
		private Dictionary<BuildingData, ResourceMap> buildingsCost;

		private Dictionary<string, float> attackData;

		private List<TreasureData> treasures;

		private List<ShieldData> shields;

		private List<LootData> loots;

		private List<ExpLevelsData> expLevelsData;

		private List<TeleportCostData> teleportCost;

		private List<FrontDecorationData> frontDecorationData;

		private List<BackDecorationData> backDecorationData;

		private Dictionary<int, ObstacleData> obstacles;

		private List<SpellData> spells;

		private Dictionary<int, int> campLimits;

		private Dictionary<int, CoreActivationCostData> coreActivationCostData;

		private Dictionary<int, ResourceMap> obstaclesRemovalCost;

		private Dictionary<int, ResourceMap> obstaclesRewards;

		private Dictionary<BuildingData, ResourceMap> productions;

		private Dictionary<BuildingData, ResourceMap> capacities;

		/// <summary>
		/// Unit type mapped to level, then to the research fields copied from that unit record.
		/// </summary>
		private Dictionary<int, Dictionary<int, UpgradesData>> unitUpgrades;

		private Dictionary<int, Dictionary<int, UnitData>> units;

		private Dictionary<int, ResourceToGemData> resourceToGem;

		private Dictionary<int, TimeToGemData> timeToGem;

		private Dictionary<int, Dictionary<int, SpellData>> spellDictionary;

		/// <summary>
		/// Unit type mapped to level, then to the parsed build cost of that unit level.
		/// </summary>
		private Dictionary<int, Dictionary<int, ResourceMap>> unitsPrice;

		/// <summary>
		/// Cumulative experience needed to reach each level, indexed by level; GetLevelByExp
		/// searches it.
		/// </summary>
		private List<int> expCountForLevel;

		private List<ResearcherBuildingData> researcherBuildings;

		private Dictionary<int, Dictionary<int, WeaponData>> weapons;

		private Dictionary<int, LeagueData> leagues;

		private Dictionary<int, ResourceMap> leagueBonuses;

		private Dictionary<string, BuffData> buffs;

		private Dictionary<int, int> peasantCounts;

		/// <summary>
		/// Weapon type mapped to its parsed list of preferred target kinds.
		/// </summary>
		private Dictionary<int, List<TargetTypeEnum>> priorityTargets;

		/// <summary>
		/// Town hall level mapped to chest type, then to the chest generation record.
		/// </summary>
		private Dictionary<int, Dictionary<int, ChestGenData>> chestGen;

		private Dictionary<int, IslandData> islands = new Dictionary<int, IslandData>();

		private Dictionary<int, PriceToGoldData> priceToGoldData = new Dictionary<int, PriceToGoldData>();

		public GameDataManager()
		{
		}

		public void Initialize()
		{
			// Every Init step reads from this provider, so the provider must already hold its
			// data. Each step creates fresh containers, so calling Initialize again rebuilds the
			// tables instead of appending to them.
			dataProvider = DataProvider.Instance;

			InitAttackData();
			InitBuildingsData();
			InitBuildingsLimitsData();
			InitCommonData();
			InitIslandsCost();
			InitTreasures();
			InitShields();
			InitCampLimits();
			InitObstacles();
			InitFrontDecorationsData();
			InitBackDecorationsData();
			// Must come before InitUnitUpgrades, which builds its table from the units dictionary
			// filled here.
			InitUnits();
			InitSpellDictionary();
			InitUnitUpgrades();
			InitCoreActivationCostData();
			InitSpells();
			InitTeleportCostData();
			InitExpCountForLevel();
			InitResearcherBuildings();
			// Must come before InitPriorityTargets, which iterates the weapons dictionary filled
			// here.
			InitWeapons();
			InitLoots();
			InitExpLevels();
			InitLeagueData();
			InitBuffs();
			InitPeasantsCount();
			InitPriorityTargets();
			InitSpaceships();
			InitChestGen();

			InitIslands();
			InitResourceToGem();
			InitTimeToGem();

			InitGoldToCards();
			InitPriceToGoldData();
		}

		private void InitPriceToGoldData()
		{
			priceToGoldData = new Dictionary<int, PriceToGoldData>();
			foreach (PriceToGoldData curr in dataProvider.PriceToGoldData)
			{
				// Dictionary.Add throws on a repeated town hall level, which aborts the rest of
				// Initialize.
				priceToGoldData.Add(curr.TownhallLevel, curr);
			}
		}

		/// <summary>
		/// Islands keyed by Level; GetIsland, GetLastLvlIsland, GetMaxLevelIsland and the island
		/// branch of the building getters read this table.
		/// </summary>
		private void InitIslands()
		{
			islands = new Dictionary<int, IslandData>();
			foreach (IslandData curr in dataProvider.IslandData)
			{
				islands.Add(curr.Level, curr);
			}
		}

		private void InitChestGen()
		{
			// Groups records by THLevel, then by ChestType. A repeated pair makes Add throw.
			chestGen = new Dictionary<int, Dictionary<int, ChestGenData>>();

			foreach (var curr in dataProvider.ChestGen)
			{
				int id = curr.ChestType;
				int worldLvl = curr.THLevel;

				if (!chestGen.ContainsKey(worldLvl))
				{
					var IdToChestGen = new Dictionary<int, ChestGenData>();
					IdToChestGen.Add(id, curr);
					chestGen.Add(worldLvl, IdToChestGen);
				}
				else
				{
					chestGen[worldLvl].Add(id, curr);
				}
			}
		}

		private void InitSpaceships()
		{
			spaceships = new Dictionary<int, ChestTypeData>();
			foreach (ChestTypeData curr in dataProvider.ChestTypeData)
			{
				spaceships.Add(curr.id, curr);
			}
		}

		private void InitBuildingsLimitsData()
		{
			// Fills the limit table, its reverse count index and a fresh empty unlock cache from
			// the same pass over the limit records.
			buildingsLimits = new Dictionary<int, Dictionary<int, BuildingLimitData>>();
			buildingsCountToTHLevel = new Dictionary<int, Dictionary<int, HashSet<int>>>();
			unlockedBuildings = new Dictionary<int, List<KeyValuePair<BuildingData, int>>>();
			foreach (BuildingLimitData curr in dataProvider.BuildingLimitData)
			{
				int key = PlanetHelper.GetUniqueBuildingId((short)curr.BuildingTypeID, (byte)curr.BuildingCategoryID);
				if (!buildingsLimits.ContainsKey(key))
				{
					buildingsLimits.Add(key, new Dictionary<int, BuildingLimitData>());
					buildingsCountToTHLevel.Add(key, new Dictionary<int, HashSet<int>>());
				}

				Dictionary<int, BuildingLimitData> list = buildingsLimits[key];
				list.Add(curr.TownhallLevel, curr);

				Dictionary<int, HashSet<int>> d = buildingsCountToTHLevel[key];
				// Town hall levels are grouped by their Max value, so GetTHLevelForBuilding can go
				// from a building count back to the levels that allow it.
				if (!d.ContainsKey(curr.Max))
				{
					d.Add(curr.Max, new HashSet<int>() { curr.TownhallLevel });
				}
				else
				{
					d[curr.Max].Add(curr.TownhallLevel);
				}
			}
		}

		private void InitAttackData()
		{
			attackData = new Dictionary<string, float>();
			foreach (AttackModeData curr in dataProvider.AttackModeData)
			{
				attackData.Add(curr.Name, curr.Value);
			}
		}

		private void InitBuildingsData()
		{
			// Merges the five building categories into one pass; the base type BuildingData is
			// shared, and each record is keyed by its unique id and level. A repeated level under
			// one id makes Add throw.
			List<BuildingData> allData = new List<BuildingData>();
			allData.AddRange(dataProvider.DefenseBuildingData.ToArray());
			allData.AddRange(dataProvider.ResourceBuildingData.ToArray());
			allData.AddRange(dataProvider.ArmyBuildingData.ToArray());
			allData.AddRange(dataProvider.ResearcherBuildingData.ToArray());
			allData.AddRange(dataProvider.DecorBuildingData.ToArray());

			productions = new Dictionary<BuildingData, ResourceMap>();
			capacities = new Dictionary<BuildingData, ResourceMap>();
			buildingsCost = new Dictionary<BuildingData, ResourceMap>();
			buildings = new Dictionary<int, Dictionary<int, BuildingData>>();
			foreach (BuildingData curr in allData)
			{
				int buildingUniqueId = curr.GetUniqueId();
				if (!buildings.ContainsKey(buildingUniqueId))
				{
					buildings.Add(buildingUniqueId, new Dictionary<int, BuildingData>());
				}

				Dictionary<int, BuildingData> list = buildings[buildingUniqueId];
				list.Add(curr.Level, curr);
				// A BuildCost string that fails to parse is logged with the name key and level
				// instead of aborting the load. That building stays in the buildings table, but
				// GetBuildingCost will then throw for it.
				try
				{
					buildingsCost.Add(curr, ResourceMap.StringToResourceMap(curr.BuildCost));
				}
				catch
				{
					Debug.LogError(curr.NameKey + " lvl" + curr.Level + " = " + curr.BuildCost);
				}

				// Only resource buildings get production and capacity entries, so GetProduction
				// and GetCapacity return null for every other building.
				ResourceBuildingData resource = curr as ResourceBuildingData;
				if (resource != null)
				{
					productions.Add(curr, ResourceMap.StringToResourceMap(resource.Production));
					capacities.Add(curr, ResourceMap.StringToResourceMap(resource.StorageCapacity));
				}
			}
		}

		private void InitTreasures()
		{
			treasures = new List<TreasureData>();
			foreach (TreasureData curr in dataProvider.TreasureData)
			{
				treasures.Add(curr);
			}
		}

		private void InitCoreActivationCostData()
		{
			coreActivationCostData = new Dictionary<int, CoreActivationCostData>();
			foreach (CoreActivationCostData curr in dataProvider.CoreActivationCostData)
			{
				coreActivationCostData.Add(curr.THLevel, curr);
			}
		}

		public CoreActivationCostData GetCoreActivationCostData(int THLevel)
		{
			// Throws KeyNotFoundException when no record exists for that town hall level.
			return coreActivationCostData[THLevel];
		}

		private void InitShields()
		{
			shields = new List<ShieldData>();
			foreach (ShieldData curr in dataProvider.ShieldData)
			{
				shields.Add(curr);
			}
		}

		private void InitTeleportCostData()
		{
			teleportCost = new List<TeleportCostData>();
			foreach (TeleportCostData curr in dataProvider.TeleportCostData)
			{
				teleportCost.Add(curr);
			}
		}

		private void InitSpells()
		{
			spells = new List<SpellData>();
			foreach (SpellData curr in dataProvider.SpellData)
			{
				spells.Add(curr);
			}
		}

		private void InitLoots()
		{
			loots = new List<LootData>();
			foreach (LootData curr in dataProvider.LootData)
			{
				loots.Add(curr);
			}
		}

		private void InitExpLevels()
		{
			expLevelsData = new List<ExpLevelsData>();
			foreach (ExpLevelsData curr in dataProvider.ExpLevelsData)
			{
				expLevelsData.Add(curr);
			}
		}

		private void InitCommonData()
		{
			commonData = new Dictionary<string, float>();
			foreach (CommonData curr in dataProvider.CommonData)
			{
				// Named float settings read by GetCommonData; a repeated name makes Add throw.
				commonData.Add(curr.Name, curr.Value);
			}
		}

		private void InitIslandsCost()
		{
			islandsCost = new Dictionary<int, ResourceMap>();
			foreach (IslandCostData curr in dataProvider.IslandCostData)
			{
				// Keyed by IslandNumber, with the cost string parsed once here.
				islandsCost.Add(curr.IslandNumber, ResourceMap.StringToResourceMap(curr.BuildCost));
			}
		}

		private void InitCampLimits()
		{
			campLimits = new Dictionary<int, int>();
			foreach (CampLimitData curr in dataProvider.CampLimitData)
			{
				// Stores only the SectorsAvailable count per town hall level.
				campLimits.Add(curr.THLevel, curr.SectorsAvailable);
			}
		}

		private void InitResourceToGem()
		{
			resourceToGem = new Dictionary<int, ResourceToGemData>();
			foreach (ResourceToGemData curr in dataProvider.ResourceToGemData)
			{
				// Keyed by the Power field; a repeated value makes Add throw.
				resourceToGem.Add(curr.Power, curr);
			}
		}

		private void InitTimeToGem()
		{
			timeToGem = new Dictionary<int, TimeToGemData>();
			foreach (TimeToGemData curr in dataProvider.TimeToGemData)
			{
				timeToGem.Add(curr.TimeS, curr);
			}
		}

		private void InitGoldToCards()
		{
			timeToGem = new Dictionary<int, TimeToGemData>();
			foreach (TimeToGemData curr in dataProvider.TimeToGemData)
			{
				timeToGem.Add(curr.TimeS, curr);
			}
		}

		private void InitUnits()
		{
			units = new Dictionary<int, Dictionary<int, UnitData>>();
			unitsPrice = new Dictionary<int, Dictionary<int, ResourceMap>>();
			foreach (UnitData curr in dataProvider.UnitData)
			{
				// Unlike InitBuildingsData, a repeated type and level pair does not throw here:
				// the indexer overwrites it, so the last record wins.
				int id = curr.TypeID;
				int lvl = curr.Level;
				// The unit's own weapon (the first of WeaponIds) at the unit's level, as the spawn and the info card read it.
				curr.WeaponData = dataProvider.WeaponData.FirstOrDefault(w => w.TypeID == curr.GetWeapon(0) && w.Level == lvl);
				if (!units.ContainsKey(id))
				{
					var lvlToUnit = new Dictionary<int, UnitData>();
					lvlToUnit.Add(lvl, curr);
					units.Add(id, lvlToUnit);
				}
				else
				{
					units[id][lvl] = curr;
				}

				// The price table mirrors the units table key for key, so a unit type has prices
				// for exactly the levels it has records for.
				if (!unitsPrice.ContainsKey(id))
				{
					var lvlToPrice = new Dictionary<int, ResourceMap>();
					lvlToPrice.Add(curr.Level, ResourceMap.StringToResourceMap(curr.BuildCost));
					unitsPrice.Add(id, lvlToPrice);
				}
				else
				{
					unitsPrice[id][lvl] = ResourceMap.StringToResourceMap(curr.BuildCost);
				}
			}
		}

		private void InitSpellDictionary()
		{
			// Spell records keyed by type and level; a repeated pair overwrites the earlier
			// record.
			spellDictionary = new Dictionary<int, Dictionary<int, SpellData>>();
			foreach (SpellData curr in dataProvider.SpellData)
			{
				int id = curr.TypeID;
				int lvl = curr.Level;
				if (!spellDictionary.ContainsKey(id))
				{
					var lvlToUnit = new Dictionary<int, SpellData>();
					lvlToUnit.Add(lvl, curr);
					spellDictionary.Add(id, lvlToUnit);
				}
				else
				{
					spellDictionary[id][lvl] = curr;
				}
			}
		}

		private void InitUnitUpgrades()
		{
			// Copies the research-related fields of every unit level into a separate UpgradesData
			// object. The fresh one-entry dictionary is kept only for the first level of a type,
			// and later levels are added into it.
			unitUpgrades = new Dictionary<int, Dictionary<int, UpgradesData>>();
			foreach (KeyValuePair<int, Dictionary<int, UnitData>> currDict in units)
			{
				foreach (KeyValuePair<int, UnitData> currIdToUnit in currDict.Value)
				{
					int id = currDict.Key;
					int lvl = currIdToUnit.Key;
					UnitData curr = currIdToUnit.Value;
					UpgradesData up = new UpgradesData()
					{
						ResearcherLevel = curr.ResearcherLevel,
						ResearchCost = curr.ResearchCost,
						ResearchTime = curr.ResearchTime,
						ResearchCardCount = curr.ResearchCardCount,
						NameKey = curr.NameKey,
						Level = curr.Level,
						TypeID = curr.TypeID,
						DescriptionKey = curr.DescriptionKey,
						SortOrderID = curr.SortOrderID,
						IsSold = curr.IsSold,
						Icon = curr.Icon
					};

					Dictionary<int, UpgradesData> lvlToUnitData = new Dictionary<int, UpgradesData>();
					lvlToUnitData.Add(lvl, up);

					if (!unitUpgrades.ContainsKey(id))
					{
						unitUpgrades.Add(id, lvlToUnitData);
					}
					else
					{
						unitUpgrades[id].Add(lvl, up);
					}
				}
			}
		}

		private void InitBuffs()
		{
			// Buffs keyed by Name; GetBuffData looks them up by that string.
			buffs = new Dictionary<string, BuffData>();
			foreach (BuffData curr in dataProvider.BuffsData)
			{
				buffs.Add(curr.Name, curr);
			}
		}

		public ChestTypeData GetSpaceship(int id)
		{
			return spaceships[id];
		}

		public Dictionary<int, ChestGenData> GetChestGen(int thLvl)
		{
			return chestGen[thLvl];
		}

		/// <summary>
		/// Returns only the chests at this town hall level whose GemCost is above -1. Throws
		/// KeyNotFoundException when the level has no chest entries.
		/// </summary>
		public List<ChestGenData> GetChestGenForBuy(int thLvl)
		{
			List<ChestGenData> list = new List<ChestGenData>();

			foreach (var curr in GetChestGen(thLvl))
			{
				if (curr.Value.GemCost > -1)
				{
					list.Add(curr.Value);
				}
			}

			return list;
		}

		public ChestGenData GetChestGenDate(int thLvl, int id)
		{
			return chestGen[thLvl][id];
		}

		#region GetData

		/// <summary>
		/// Throws KeyNotFoundException for a name that no CommonData record defined.
		/// </summary>
		public float GetCommonData(string field)
		{
			return commonData[field];
		}

		public ResourceMap GetIslandCost(int islandNumber)
		{
			return islandsCost[islandNumber];
		}

		public ResourceMap GetBuildingCost(BuildingData building)
		{
			return buildingsCost[building];
		}

		public float GetAttackData(string key)
		{
			return attackData[key];
		}

		private void InitObstacles()
		{
			// Builds three tables that share ObstacleID as the key: the record, its parsed removal
			// cost and its parsed reward.
			obstacles = new Dictionary<int, ObstacleData>();
			obstaclesRemovalCost = new Dictionary<int, ResourceMap>();
			obstaclesRewards = new Dictionary<int, ResourceMap>();
			foreach (ObstacleData data in dataProvider.ObstacleData)
			{
				obstacles.Add(data.ObstacleID, data);
				obstaclesRemovalCost.Add(data.ObstacleID, ResourceMap.StringToResourceMap(data.RemovalCost));
				obstaclesRewards.Add(data.ObstacleID, ResourceMap.StringToResourceMap(data.Reward));
			}
		}

		private void InitFrontDecorationsData()
		{
			// Stores the provider's list reference itself, so GetFrontDecorations hands out that
			// same list.
			frontDecorationData = dataProvider.FrontDecorationData;
		}

		private void InitBackDecorationsData()
		{
			backDecorationData = dataProvider.BackDecorationData;
		}

		/// <summary>
		/// The threshold for level i is i*(i-1)*(EXP_STEP_FOR_LEVEL/2), with integer halving. If
		/// the step were 100, levels 0 to 4 would need 0, 0, 100, 300 and 600 experience. The table
		/// has one entry per ExpLevelsData record.
		/// </summary>
		private void InitExpCountForLevel()
		{
			expCountForLevel = new List<int>();
			for (int i = 0; i < dataProvider.ExpLevelsData.Count; i++)
			{
				expCountForLevel.Add(i * (i - 1) * (Settings.EXP_STEP_FOR_LEVEL / 2));
			}
		}

		private void InitResearcherBuildings()
		{
			researcherBuildings = new List<ResearcherBuildingData>();
			for (int i = 0; i < dataProvider.ResearcherBuildingData.Count; i++)
			{
				researcherBuildings.Add(dataProvider.ResearcherBuildingData[i]);
			}
		}

		private void InitWeapons()
		{
			// Weapons keyed by type and level; a repeated pair ends up holding the last record.
			weapons = new Dictionary<int, Dictionary<int, WeaponData>>();
			foreach (WeaponData data in dataProvider.WeaponData)
			{
				if (!weapons.ContainsKey(data.TypeID))
				{
					weapons.Add(data.TypeID, new Dictionary<int, WeaponData>());
				}

				if (!weapons[data.TypeID].ContainsKey(data.Level))
				{
					weapons[data.TypeID].Add(data.Level, new WeaponData());
				}

				weapons[data.TypeID][data.Level] = data;
			}
		}

		private void InitLeagueData()
		{
			leagues = new Dictionary<int, LeagueData>();
			leagueBonuses = new Dictionary<int, ResourceMap>();
			foreach (LeagueData data in dataProvider.LeaguesData)
			{
				// Rank maps to both the league record and its parsed VictoryBonus.
				leagues.Add(data.Rank, data);
				leagueBonuses.Add(data.Rank, ResourceMap.StringToResourceMap(data.VictoryBonus));
			}
		}

		private void InitPeasantsCount()
		{
			peasantCounts = new Dictionary<int, int>();
			foreach (PeasantCountData data in dataProvider.PeasantCountData)
			{
				peasantCounts.Add(data.THLevel, data.Count);
			}
		}

		private void InitPriorityTargets()
		{
			// Each weapon type's targets are read from the first level record its dictionary
			// enumerates. The string is split on commas, and empty pieces, such as one left by a
			// trailing comma, are skipped. Every other piece must name a TargetTypeEnum member, or
			// Enum.Parse throws and Initialize stops.
			priorityTargets = new Dictionary<int, List<TargetTypeEnum>>();
			foreach (KeyValuePair<int, Dictionary<int, WeaponData>> data in weapons)
			{
				priorityTargets.Add(data.Key, new List<TargetTypeEnum>());
				foreach (string str in data.Value.Values.First().PriorityTargets.Split(new char[] { ',' }))
				{
					if (string.IsNullOrEmpty(str))
					{
						continue;
					}

					TargetTypeEnum item = (TargetTypeEnum)System.Enum.Parse(typeof(TargetTypeEnum), str);
					priorityTargets[data.Key].Add(item);
				}
			}
		}

		/// <summary>
		/// Level 0 is read as level 1. The island type is served from the first island record,
		/// converted. An unknown uniqueId throws, a missing level returns null, and the as-cast
		/// also returns null when the record is not of type T.
		/// </summary>
		public T GetBuildingData<T>(int uniqueId, int level) where T : BuildingData
		{
			if (level == 0)
			{
				level = 1;
			}
			if (uniqueId == BuildingType.Island.BuildingTypeId)
			{
				return islands.First().Value.ConvertToBuildingData() as T;
			}
			if (buildings[uniqueId].ContainsKey(level))
			{
				return buildings[uniqueId][level] as T;
			}
			return null;
		}

		/// <summary>
		/// Uses the number of levels as the key of the top level, which holds only when levels run
		/// 1..N without gaps. For example, levels {1, 2, 3} give key 3.
		/// </summary>
		public T GetLastBuildingData<T>(int uniqueId) where T : BuildingData
		{
			Dictionary<int, BuildingData> lvlToBuilding = buildings[uniqueId];
			return lvlToBuilding[lvlToBuilding.Count] as T;
		}

		/// <summary>
		/// Linear scan for the highest level of the same spell type. Returns the argument itself
		/// when no higher level exists.
		/// </summary>
		public SpellData GetLastLevelSpellData(SpellData data)
		{
			SpellData result = data;
			foreach (SpellData curr in spells)
			{
				if (curr.TypeID == data.TypeID && curr.Level > result.Level)
				{
					result = curr;
				}
			}

			return result;
		}

		/// <summary>
		/// Returns the record one level higher, or the argument itself unchanged when none exists.
		/// The same reference coming back therefore means the spell is at its top level.
		/// </summary>
		public SpellData GetNextLevelSpellData(SpellData data)
		{
			SpellData result = data;
			foreach (SpellData curr in spells)
			{
				if (curr.TypeID == data.TypeID && curr.Level == result.Level + 1)
				{
					result = curr;
					break;
				}
			}

			return result;
		}

		/// <summary>
		/// Returns null when no spell has this type id.
		/// </summary>
		public SpellData GetSpellLastLevel(int id)
		{
			SpellData last = null;

			foreach (SpellData curr in spells)
			{
				if (curr.TypeID == id && (last == null || curr.Level > last.Level))
				{
					last = curr;
				}
			}

			return last;
		}

		/// <summary>
		/// Levels below 1 are clamped to 1. Returns null for levels with no record.
		/// </summary>
		public PriceToGoldData GetPriceToGoldData(int lvl)
		{
			if (lvl < 1)
			{
				lvl = 1;
			}
			if (priceToGoldData.ContainsKey(lvl))
			{
				return priceToGoldData[lvl];
			}
			return null;
		}

		public IslandData GetIsland(int lvl)
		{
			if(lvl < 1)
			{
				lvl = 1;
			}
			if (islands.ContainsKey(lvl))
			{
				return islands[lvl];
			}
			return null;
		}

		public IslandData GetLastLvlIsland()
		{
			// Returns null when no islands are loaded; otherwise it returns the record with the
			// highest Level.
			IslandData last = islands.Values.FirstOrDefault();

			foreach(var curr in islands.Values)
			{
				if(curr.Level > last.Level)
				{
					last = curr;
				}
			}

			return last;
		}

		/// <summary>
		/// Mirror of GetNextLevelSpellData: returns the record one level lower, or the argument
		/// itself when none exists.
		/// </summary>
		public SpellData GetPredLevelSpellData(SpellData data)
		{
			SpellData result = data;
			foreach (SpellData curr in spells)
			{
				if (curr.TypeID == data.TypeID && curr.Level == result.Level - 1)
				{
					result = curr;
					break;
				}
			}

			return result;
		}

		/// <summary>
		/// Returns the first record that the type's level dictionary enumerates. Throws for an
		/// unknown uniqueId.
		/// </summary>
		public BuildingData GetFirstBuildingOfType(int uniqueId)
		{
			if (uniqueId == BuildingType.Island.BuildingTypeId)
			{
				return islands.First().Value.ConvertToBuildingData();
			}
			return buildings[uniqueId].First().Value;
		}

		/// <summary>
		/// For each limited building, the new slots at this town hall level are Max here minus Max
		/// at the previous level, with level 1 compared to 0. For example, max 2 at TH3 and max 1
		/// at TH2 gives that building's level-1 record with count 1. Every building in the limits
		/// table needs entries at this level and the one below, or the lookup throws. The result is
		/// cached, and the cached list instance itself is returned on later calls.
		/// </summary>
		public List<KeyValuePair<BuildingData, int>> GetUnlockBuildings(int level)
		{
			List<KeyValuePair<BuildingData, int>> list = new List<KeyValuePair<BuildingData, int>>();

			if (unlockedBuildings.ContainsKey(level))
			{
				return unlockedBuildings[level];
			}

			foreach (KeyValuePair<int, Dictionary<int, BuildingLimitData>> pair in buildingsLimits)
			{
				int newCount = pair.Value[level].Max;
				int oldCount = (level == 1) ? 0 : pair.Value[level - 1].Max;
				if (newCount > oldCount)
				{
					list.Add(new KeyValuePair<BuildingData, int>(
						GetBuildingData<BuildingData>(PlanetHelper.GetUniqueBuildingId((short)pair.Value[level].BuildingTypeID, (byte)pair.Value[level].BuildingCategoryID), 1),
						newCount - oldCount));
				}
			}

			unlockedBuildings.Add(level, list);

			return list;
		}

		/// <summary>
		/// Gives the lowest town hall level whose limit equals buildingsCount. For a count that is
		/// not listed, it uses the nearest larger listed limit instead. With {1: {1, 2}, 2: {3}},
		/// count 1 gives 1, count 2 gives 3, and count 3 gives -1. currentTH is used only in the
		/// log message, and an unknown buildingType throws.
		/// </summary>
		public int GetTHLevelForBuilding(int buildingType, int buildingsCount, int currentTH)
		{			
			var buildingCountsForConcreteType = buildingsCountToTHLevel[buildingType];

			List<int> THLevelForBuildingCounts = new List<int>();
			if (buildingCountsForConcreteType.ContainsKey(buildingsCount))
			{
				THLevelForBuildingCounts = buildingCountsForConcreteType[buildingsCount].ToList();
			}
			else
			{
				if (!buildingCountsForConcreteType.Any(x => x.Key >= buildingsCount))
				{
					return -1;
				}

				try
				{
					// The filter keeps the smallest key that is >= buildingsCount. If none exists,
					// First throws and is logged, and the empty list then yields -1.
					THLevelForBuildingCounts = buildingCountsForConcreteType.Where(x => x.Key >= buildingsCount && !buildingCountsForConcreteType.Any(y => y.Key >= buildingsCount && y.Key < x.Key)).First().Value.ToList();
				}
				catch (System.Exception)
				{
					UnityEngine.Debug.LogError(string.Format("ops buildingType = {0}, buildingsCount = {1}, currentTH = {2}",buildingType,buildingsCount,currentTH));
				}
			}

			return !THLevelForBuildingCounts.Any() ? -1 : THLevelForBuildingCounts.Min();
		}

		public int GetBuildingsCountForTHLevel(int buildingType, int currentTH)
		{
			int count = 0;
			try
			{
				// A missing type or level is logged and yields 0 instead of throwing.
				count = buildingsLimits[buildingType][currentTH].Max;
			}
			catch
			{
				Debug.LogErrorFormat("buildingType = {0} currentTH ={1}", buildingType, currentTH);
			}
			return count;
		}

		public Dictionary<string, LocalizationData> GetLocalizationData()
		{
			// Builds a new dictionary on every call, keyed by each entry's Key; repeated keys make
			// ToDictionary throw.
			return DataProvider.Instance.LocalizationData.ToDictionary(entry => entry.Key);
		}

		public List<TreasureData> GetTreasures()
		{
			return treasures;
		}

		public List<ShieldData> GetShields()
		{
			return shields;
		}

		public List<LootData> GetLoots()
		{
			return loots;
		}

		public List<ExpLevelsData> GetExpList()
		{
			return expLevelsData;
		}

		public ShieldData GetShield(int id)
		{
			// First throws InvalidOperationException when no shield has this TypeID.
			return shields.First(x => x.TypeID == id);
		}

		public TeleportCostData GetTeleportCostData(int thlvl)
		{
			// First throws InvalidOperationException when no record exists for this town hall
			// level.
			return teleportCost.First(x => x.THLevel == thlvl);
		}

		public List<SpellData> GetSpells()
		{
			return spells;
		}

		public int GetAvailableSectorsAmount(int thLevel)
		{
			return campLimits[thLevel];
		}

		public List<FrontDecorationData> GetFrontDecorations()
		{
			return frontDecorationData;
		}

		public List<BackDecorationData> GetBackDecorations()
		{
			return backDecorationData;
		}

		public List<ObstacleData> GetObstacles()
		{
			// Returns a new list on each call, so callers can change it without touching the
			// table.
			return obstacles.Values.ToList();
		}

		public ObstacleData GetObstacleData(int id)
		{
			// Unknown obstacle ids return null here and in the cost and reward getters below.
			if (obstacles.ContainsKey(id))
			{
				return obstacles[id];
			}
			return null;
		}

		public ResourceMap GetObstacleRemovalCost(int id)
		{
			if (obstaclesRemovalCost.ContainsKey(id))
			{
				return obstaclesRemovalCost[id];
			}
			return null;
		}

		public ResourceMap GetObstacleReward(int id)
		{
			if (obstaclesRewards.ContainsKey(id))
			{
				return obstaclesRewards[id];
			}
			return null;
		}

		public ResourceMap GetProduction(BuildingData building)
		{
			// Null for a null building and for any building without a production entry, which
			// covers all non-resource buildings.
			if (building != null && productions.ContainsKey(building))
			{
				return productions[building];
			}
			return null;
		}

		public ResourceMap GetCapacity(BuildingData building)
		{
			if (building != null && capacities.ContainsKey(building))
			{
				return capacities[building];
			}
			return null;
		}

		public UnitData GetUnit(int id, int level)
		{
			if (units.ContainsKey(id) && units[id].ContainsKey(level))
			{
				return units[id][level];
			}

			return null;
		}

		public SpellData GetSpell(int id, int level)
		{
			if (spellDictionary.ContainsKey(id) && spellDictionary[id].ContainsKey(level))
			{
				return spellDictionary[id][level];
			}

			return null;
		}

		/// <summary>
		/// Picks the highest level key above 0. Returns null when the type is unknown.
		/// </summary>
		public UnitData GetUnitLastLevel(int id)
		{
			UnitData last = null;
			int lastLevel = 0;
			if (units.ContainsKey(id))
			{
				foreach (KeyValuePair<int, UnitData> curr in units[id])
				{
					if (curr.Key > lastLevel)
					{
						last = curr.Value;
						lastLevel = curr.Key;
					}
				}
			}

			return last;
		}

		public ResourceMap GetUnitCost(int unitId, int level)
		{
			// Returns null for an unknown unit type, but throws when the type is known and the
			// level is missing.
			if (unitsPrice.ContainsKey(unitId))
			{
				return unitsPrice[unitId][level];
			}

			return null;
		}

		/// <summary>
		/// levels is indexed by unit type id. An id past its end uses level 1, and a stored 0 also
		/// means level 1. For example, levels [0, 3] with types 0, 1 and 2 gives levels 1, 3 and 1.
		/// Negative type ids are skipped, Boss units are left out, and a missing level is logged
		/// and skipped.
		/// </summary>
		public List<UnitData> GetAllUnits(int[] levels)
		{
			List<UnitData> list = new List<UnitData>();
			foreach (int key in units.Keys)
			{
				if (key >= 0)
				{
					int level = levels.Length <= key ? 1 : levels[key];
					try
					{
						UnitData data = units[key][level == 0 ? 1 : level];
						if (data.TargetType != TargetTypeEnum.Boss)
						{
							list.Add(data);
						}
					}
					catch
					{
						Debug.LogError("unitId = " + key + "  level = " + level);
					}
				}
			}

			return list;
		}

		/// <summary>
		/// Takes level 1 of each non-negative spell type; a type without a level 1 makes the
		/// indexer throw.
		/// </summary>
		public List<SpellData> GetAllSpells()
		{
			List<SpellData> list = new List<SpellData>();
			foreach (int key in spellDictionary.Keys)
			{
				if (key >= 0)
				{
					int id = key;
					SpellData data = spellDictionary[id][1];
					list.Add(data);
				}
			}

			return list;
		}

		/// <summary>
		/// Same level rules as GetAllUnits(int[]), but with no catch, so a missing level throws.
		/// </summary>
		public List<SpellData> GetAllSpells(int[] levels)
		{
			List<SpellData> list = new List<SpellData>();
			foreach (int key in spellDictionary.Keys)
			{
				if (key >= 0)
				{
					int id = key;
					int level = levels.Length <= id ? 1 : levels[id];
					SpellData data = spellDictionary[id][level == 0 ? 1 : level];
					list.Add(data);
				}
			}

			return list;
		}

		/// <summary>
		/// For every defense building type, takes the weapon ids listed by its top-level record and
		/// resolves each at its level from levels, indexed by weapon id. Weapons with no record at
		/// that level are skipped.
		/// </summary>
		public List<WeaponData> GetAllDefenceWeapon(int[] levels)
		{
			List<WeaponData> list = new List<WeaponData>();
			List<BuildingType> defences = BuildingType.BuildingsByCategory[DetailBuildingCategory.Defense];
			foreach (BuildingType curr in defences)
			{
				int uniqueId = curr.BuildingTypeId;
				DefenseBuildingData def = GetLastBuildingData<DefenseBuildingData>(uniqueId);

				foreach (int weaponId in def.GetAllWeapon())
				{
					if (levels.Length <= weaponId)
					{
						Debug.LogError("weaponId " + weaponId);
					}
					int level = levels[weaponId];
					level = level == 0 ? 1 : level;
					if (weapons.ContainsKey(weaponId) && weapons[weaponId].ContainsKey(level))
					{
						WeaponData data = weapons[weaponId][level];
						list.Add(data);
					}
				}
			}

			return list;
		}

		public int GetMaxDefenceWeaponId()
		{
			// Highest weapon type id whose level-1 record has ForBuilding equal to 1, or 0 when
			// none does. Every weapon type needs a level 1 record, or the indexer throws.
			int id = 0;
			foreach (KeyValuePair<int, Dictionary<int, WeaponData>> curr in weapons)
			{
				if (curr.Key > id && curr.Value[1].ForBuilding == 1)
				{
					id = curr.Key;
				}
			}

			return id;
		}

		/// <summary>
		/// Same resolution as GetAllDefenceWeapon, limited to the one defense type whose id matches
		/// buildingId.
		/// </summary>
		public List<WeaponData> GetAllWeaponForBuilding(int buildingId, int[] weaponLevels)
		{
			List<WeaponData> list = new List<WeaponData>();
			List<BuildingType> defences = BuildingType.BuildingsByCategory[DetailBuildingCategory.Defense];
			foreach (BuildingType curr in defences)
			{
				if (buildingId == curr.BuildingTypeId)
				{
					DefenseBuildingData def = GetLastBuildingData<DefenseBuildingData>(buildingId);

					foreach (int weaponId in def.GetAllWeapon())
					{
						int level = weaponLevels[weaponId];
						level = level == 0 ? 1 : level;
						if (weapons.ContainsKey(weaponId) && weapons[weaponId].ContainsKey(level))
						{
							WeaponData data = weapons[weaponId][level];
							list.Add(data);
						}
					}
				}
			}

			return list;
		}

		/// <summary>
		/// Returns the top-level record of the first defense type whose weapon list includes
		/// weaponId, or null when no defense type lists it.
		/// </summary>
		public BuildingData GetBuildingDataForWeapon(int weaponId, int[] weaponLevels)
		{
			List<WeaponData> list = new List<WeaponData>();
			List<BuildingType> defences = BuildingType.BuildingsByCategory[DetailBuildingCategory.Defense];
			foreach (BuildingType curr in defences)
			{
				DefenseBuildingData def = GetLastBuildingData<DefenseBuildingData>(curr.BuildingTypeId);
				int[] weapons = def.GetAllWeapon();
				for (int i = 0; i < weapons.Length; i++)
				{
					if (weaponId == weapons[i])
					{
						return def;
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Returns the level-1 record of each non-negative unit type that is flagged IsSold.
		/// </summary>
		public List<UnitData> GetAllUnits()
		{
			List<UnitData> list = new List<UnitData>();
			foreach (int key in units.Keys)
			{
				if (key >= 0)
				{
					UnitData data = units[key][1];
					if (data.IsSold)
					{
						list.Add(data);
					}
				}
			}

			return list;
		}

		public List<ResourceToGemData> GetResourceToGem()
		{
			return resourceToGem.Values.ToList();
		}

		public List<TimeToGemData> GetTimeToGem()
		{			
			return timeToGem.Values.ToList();
		}

		public List<UnitData> GetAllLevelsUnit(int id)
		{
			List<UnitData> list = new List<UnitData>();
			// Throws KeyNotFoundException for an unknown unit type.
			foreach (UnitData curr in units[id].Values)
			{
				list.Add(curr);
			}
			return list;
		}

		/// <summary>
		/// Picks the highest sold level whose ResearcherLevel does not exceed researcherLevel. For
		/// example, levels 1 to 3 needing researcher levels 1, 2 and 4 give level 2 for
		/// researcherLevel 3. Returns null when no level qualifies.
		/// </summary>
		public UnitData GetMaxLevelsUnit(int id, int researcherLevel, int barracksLevel)
		{
			UnitData result = null;
			List<UnitData> list = GetAllLevelsUnit(id);
			int maxLevel = -1;
			foreach (UnitData curr in list)
			{
				if (curr.IsSold && maxLevel < curr.Level && curr.ResearcherLevel <= researcherLevel)
				{
					maxLevel = curr.Level;
					result = curr;
				}
			}

			return result;
		}

		public List<UnitData> GetMaxLevelsUnits(int researcherLevel, int barracksLevel)
		{
			List<UnitData> list = new List<UnitData>();
			List<UnitData> all = GetAllUnits();
			foreach (UnitData curr in all)
			{
				// Runs the per-type search for each type whose level 1 is sold, and drops types
				// that have no qualifying level.
				UnitData maxLvlUnit = GetMaxLevelsUnit(curr.TypeID, researcherLevel, barracksLevel);
				if (maxLvlUnit != null)
				{
					list.Add(maxLvlUnit);
				}
			}

			return list;
		}

		public DefenseBuildingData GetDefenseBuildingOfWeaponId(int weaponId)
		{
			// Scans every building type and level and returns the first defense record whose
			// weapon list contains the id, in dictionary enumeration order. Returns null when none
			// does.
			foreach (int type in buildings.Keys)
			{
				Dictionary<int, BuildingData> cureType = buildings[type];
				foreach (int lvl in cureType.Keys)
				{
					DefenseBuildingData dataDef = cureType[lvl] as DefenseBuildingData;
					if (dataDef != null)
					{
						int[] curWeapons = dataDef.GetAllWeapon();
						foreach (int curWeaponId in curWeapons)
						{
							if (weaponId == curWeaponId)
							{
								return dataDef;
							}
						}
					}
				}
			}

			return null;
		}

		public int GetMaxTroopCapacityFromTHLvl(int thLvl)
		{
			// The result is the TroopCapacity of the army camp record chosen below, multiplied by
			// the number of camps allowed at thLvl. It is 0 when the limit lookup fails.
			int targetCount = GetBuildingsCountForTHLevel(BuildingType.ArmyCamp.BuildingTypeId, thLvl);

			ArmyBuildingData max = GetLastBuildingData<ArmyBuildingData>(BuildingType.ArmyCamp.BuildingTypeId);
			List<ArmyBuildingData> list = new List<ArmyBuildingData>();
			for (int level = 1; level <= max.Level; level++)
			{
				ArmyBuildingData data = GetBuildingData<ArmyBuildingData>(BuildingType.ArmyCamp.BuildingTypeId, level);
				list.Add(data);
			}

			ArmyBuildingData result = GetBuildingData<ArmyBuildingData>(BuildingType.ArmyCamp.BuildingTypeId, 1);
			int maxTh = result.Level;
			foreach (ArmyBuildingData curr in list)
			{
				if (curr.TownHallLevel >= maxTh && curr.TownHallLevel <= thLvl)
				{
					maxTh = curr.Level;
					result = curr;
				}
			}

			return result.TroopCapacity * targetCount;
		}

		public List<UnitData> CalculateMaxUnitsFromTHLvl(int thLvl)
		{
			List<UnitData> result = new List<UnitData>();

			// Derives a researcher level from the barracks levels available at thLvl, then returns
			// the strongest unit levels that researcher level allows.
			int targetCount = GetBuildingsCountForTHLevel(BuildingType.ArmyCamp.BuildingTypeId, thLvl);

			ArmyBuildingData maxArmy = GetLastBuildingData<ArmyBuildingData>(BuildingType.ArmyCamp.BuildingTypeId);
			List<ArmyBuildingData> armyList = new List<ArmyBuildingData>();
			for (int level = 1; level <= maxArmy.Level; level++)
			{
				ArmyBuildingData data = GetBuildingData<ArmyBuildingData>(BuildingType.ArmyCamp.BuildingTypeId, level);
				armyList.Add(data);
			}

			ArmyBuildingData armyResult = GetBuildingData<ArmyBuildingData>(BuildingType.ArmyCamp.BuildingTypeId, 1);
			int maxTh = armyResult.Level;
			foreach (ArmyBuildingData curr in armyList)
			{
				if (curr.TownHallLevel >= maxTh && curr.TownHallLevel <= thLvl)
				{
					maxTh = curr.Level;
					armyResult = curr;
				}
			}

			int targetCapacity = armyResult.TroopCapacity * targetCount;

			ResearcherBuildingData maxRsd = GetLastBuildingData<ResearcherBuildingData>(BuildingType.Barracks.BuildingTypeId);
			List<ResearcherBuildingData> rsdList = new List<ResearcherBuildingData>();
			for (int level = 1; level <= maxRsd.Level; level++)
			{
				rsdList.Add(GetBuildingData<ResearcherBuildingData>(BuildingType.Barracks.BuildingTypeId, level));
			}

			int researcherLevel = 0;
			foreach (ResearcherBuildingData curr in rsdList)
			{
				if (curr.TownHallLevel >= researcherLevel && curr.TownHallLevel <= thLvl)
				{
					researcherLevel = curr.Level;
				}
			}

			// With no barracks allowed at this town hall level, researcher level 0 keeps only
			// units whose ResearcherLevel is 0 or below.
			if (GetBuildingsCountForTHLevel(BuildingType.Barracks.BuildingTypeId, thLvl) == 0)
			{
				researcherLevel = 0;
			}

			List<UnitData> list = GetMaxLevelsUnits(researcherLevel, armyResult.Level);

			return list;
		}

		public List<SpellData> CalculateMaxSpellsFromTHLvl(int thLvl)
		{
			List<SpellData> result = new List<SpellData>();

			// Finds the alchemist level reachable at thLvl, then, for each spell type, the highest
			// level whose ResearcherLevel does not exceed it.
			ResearcherBuildingData maxRsd = GetLastBuildingData<ResearcherBuildingData>(BuildingType.Alchemist.BuildingTypeId);
			List<ResearcherBuildingData> rsdList = new List<ResearcherBuildingData>();
			for (int level = 1; level <= maxRsd.Level; level++)
			{
				rsdList.Add(GetBuildingData<ResearcherBuildingData>(BuildingType.Alchemist.BuildingTypeId, level));
			}

			int maxLevel = -1;
			foreach (ResearcherBuildingData curr in rsdList)
			{
				if (curr.TownHallLevel >= maxLevel && curr.TownHallLevel <= thLvl)
				{
					maxLevel = curr.Level;
				}
			}

			List<SpellData> spells = GetSpells();
			List<int> spellsId = getSpellIds();
			foreach (int spellId in spellsId)
			{
				// Spell type 0 is excluded from the result.
				if (spellId == 0)
				{
					continue;
				}

				List<SpellData> resultData = spells.FindAll(x => x.TypeID == spellId && x.ResearcherLevel <= maxLevel);
				SpellData baf = null;
				int level = -1;

				foreach (SpellData currData in resultData)
				{
					if (level < currData.Level)
					{
						level = currData.Level;
						baf = currData;
					}
				}

				if (baf != null)
				{
					result.Add(baf);
				}
			}

			return result;

		}

		public int CalculateMaxAlchemistFromTHLvl(int thLvl)
		{
			// Returns the highest alchemist level whose TownHallLevel fits thLvl, or 0 when none
			// qualifies.
			ResearcherBuildingData maxRsd = GetLastBuildingData<ResearcherBuildingData>(BuildingType.Alchemist.BuildingTypeId);
			List<ResearcherBuildingData> rsdList = new List<ResearcherBuildingData>();
			for (int level = 1; level <= maxRsd.Level; level++)
			{
				rsdList.Add(GetBuildingData<ResearcherBuildingData>(BuildingType.Alchemist.BuildingTypeId, level));
			}

			int maxLevel = -1;
			foreach (ResearcherBuildingData curr in rsdList)
			{
				if (curr.TownHallLevel > maxLevel && curr.TownHallLevel <= thLvl)
				{
					maxLevel = curr.Level;
				}
			}

			return maxLevel > 0 ? maxLevel : 0;
		}

		/// <summary>
		/// Distinct spell type ids in order of first appearance. IndexOf makes this a linear check
		/// per spell.
		/// </summary>
		private List<int> getSpellIds()
		{
			List<int> ids = new List<int>();
			List<SpellData> skills = GetSpells();
			foreach (SpellData buff in skills)
			{

				if (ids.IndexOf(buff.TypeID) == -1)
				{
					ids.Add(buff.TypeID);
				}
			}

			return ids;
		}

		/// <summary>
		/// Counts the unit's levels, which equals its top level only when levels run 1..N. An
		/// unknown id throws.
		/// </summary>
		public int GetMaxLevelUnit(int id)
		{
			return units[id].Count;
		}

		public int GetMaxLevelSpell(int id)
		{
			// An unknown spell id is logged and yields 0 instead of throwing.
			if (spellDictionary.ContainsKey(id))
			{
				return spellDictionary[id].Count;
			}

			Debug.LogError("Нет уровней для id spell = " + id);
			return 0;
		}

		public int GetMaxLevelWeapon(int id)
		{
			return weapons[id].Count;
		}

		public int GetMaxLevelIsland()
		{
			return islands.Count;
		}

		/// <summary>
		/// unitLevels is indexed by unit type id. Every index 0..Length-1 must be a known unit
		/// type, or the lookup throws. A level with no upgrade record, such as 0, adds nothing.
		/// </summary>
		public List<UpgradesData> GetUnitsUpgrades(int[] unitLevels)
		{
			List<UpgradesData> list = new List<UpgradesData>();

			for (int id = 0; id < unitLevels.Length; id++)
			{
				int lvl = unitLevels[id];
				int typeID = id;
				if (unitUpgrades[typeID].ContainsKey(lvl))
				{
					list.Add(unitUpgrades[typeID][lvl]);
				}
			}

			return list;
		}

		public int GetLevelByExp(int exp)
		{
			// Returns the last index whose threshold is at most exp. Indexes 0 and 1 both hold 0,
			// so an exp of 0 gives 1. With a step of 100, an exp of 250 gives 2. Negative exp
			// gives -1.
			return expCountForLevel.FindLastIndex(x => x <= exp);
		}

		public WeaponData GetWeapon(int id, int level = 1)
		{
			// Returns null instead of throwing for an unknown type or level; the level defaults to
			// 1.
			if (!weapons.ContainsKey(id) || !weapons[id].ContainsKey(level))
			{
				return null;
			}

			return weapons[id][level];
		}

		/// <summary>
		/// Lowest level of this building whose weapon list includes weaponId, or -1 when no level
		/// lists it.
		/// </summary>
		public int GetMinLvlBuildingForWeapon(int weaponId, int buildingUniqueId)
		{
			int level = -1;
			foreach (int lvl in buildings[buildingUniqueId].Keys)
			{
				DefenseBuildingData dataDef = buildings[buildingUniqueId][lvl] as DefenseBuildingData;
				if (dataDef != null)
				{
					int[] curWeapons = dataDef.GetAllWeapon();
					foreach (int curWeaponId in curWeapons)
					{
						if (weaponId == curWeaponId)
						{
							if (level == -1 || level > dataDef.Level)
							{
								level = dataDef.Level;
							}
						}
					}
				}
			}

			return level;
		}

		public WeaponData GetWeaponLastLvl(int id)
		{
			// Searches keys from 1 upward for the highest level. If the type has no key of 1 or
			// above, the final lookup of level 1 throws.
			Dictionary<int, WeaponData>.KeyCollection keys = weapons[id].Keys;
			int lvl = 1;
			foreach (int curr in keys)
			{
				if (curr > lvl)
				{
					lvl = curr;
				}
			}

			return weapons[id][lvl];
		}

		public ResourceMap GetLeagueBonus(int rank)
		{
			// Throws for an unknown rank, unlike GetLeagueData below, which returns null.
			return leagueBonuses[rank];
		}

		public LeagueData GetLeagueData(int rank)
		{
			if (leagues == null || !leagues.ContainsKey(rank))
			{
				return null;
			}

			return leagues[rank];
		}

		public int GetLeaguesCount()
		{
			return leagues.Count;
		}

		public BuffData GetBuffData(string name)
		{
			if (!buffs.ContainsKey(name))
			{
				return null;
			}

			return buffs[name];
		}

		public int GetPeasantsCount(int THLevel)
		{
			// Town hall levels without a peasant record yield 0.
			if (!peasantCounts.ContainsKey(THLevel))
			{
				return 0;
			}

			return peasantCounts[THLevel];
		}

		public List<TargetTypeEnum> GetPriorityTargets(int id)
		{
			// Returns a new empty list for weapon types without parsed targets, so callers never
			// receive null.
			if (!priorityTargets.ContainsKey(id))
			{
				return new List<TargetTypeEnum>();
			}

			return priorityTargets[id];
		}

		public string GetSmallShipIcon(int id)
		{
			// An unknown chest type yields an empty string; known types get the icon name prefix
			// followed by their viewPrefix.
			if (!spaceships.ContainsKey(id))
			{
				return string.Empty;
			}

			return "SmallShipEmpty_" + spaceships[id].viewPrefix;
		}

		#endregion
	}
}
