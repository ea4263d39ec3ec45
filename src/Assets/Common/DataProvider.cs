/*
 * Holds the game's static tables as public lists, one per kind of data, reached through the static
 * Instance. Awake registers the component placed in the scene. LoadFrom fills the lists from JSON
 * text by reflection, matching each public list field's name to a top-level key. It first creates
 * the component on a new GameObject when no instance exists yet.
 */
using System.Collections.Generic;
using System.Reflection;
using LitJson;
using ru.albevex.orbix.external.models;
using UnityEngine;

/// <summary>
/// The game's static tables (buildings, units, spells, levels, costs...) that GameDataManager
/// indexes; filled from the data file shipped with the code (Resources/GameData.json).
/// </summary>
public class DataProvider : MonoBehaviour
{
    /// <summary>
    /// Awake and LoadFrom both set this, so the last DataProvider to wake or load replaces any
    /// earlier one.
    /// </summary>
    public static DataProvider Instance { get; private set; }

    /// <summary>
    /// Each table starts as an empty list, so a table the JSON leaves out reads as empty rather
    /// than null.
    /// </summary>
    public List<AttackModeData> AttackModeData = new List<AttackModeData>();
    public List<DefenseBuildingData> DefenseBuildingData = new List<DefenseBuildingData>();
    public List<ResourceBuildingData> ResourceBuildingData = new List<ResourceBuildingData>();
    public List<ArmyBuildingData> ArmyBuildingData = new List<ArmyBuildingData>();
    public List<ResearcherBuildingData> ResearcherBuildingData = new List<ResearcherBuildingData>();
    public List<DecorBuildingData> DecorBuildingData = new List<DecorBuildingData>();
    public List<BuildingLimitData> BuildingLimitData = new List<BuildingLimitData>();
    public List<CommonData> CommonData = new List<CommonData>();
    public List<IslandCostData> IslandCostData = new List<IslandCostData>();
    public List<TreasureData> TreasureData = new List<TreasureData>();
    public List<ShieldData> ShieldData = new List<ShieldData>();
    public List<CampLimitData> CampLimitData = new List<CampLimitData>();
    public List<ObstacleData> ObstacleData = new List<ObstacleData>();
    public List<FrontDecorationData> FrontDecorationData = new List<FrontDecorationData>();
    public List<BackDecorationData> BackDecorationData = new List<BackDecorationData>();
    public List<UnitData> UnitData = new List<UnitData>();
    public List<SpellData> SpellData = new List<SpellData>();
    public List<CoreActivationCostData> CoreActivationCostData = new List<CoreActivationCostData>();
    public List<TeleportCostData> TeleportCostData = new List<TeleportCostData>();
    public List<ExpLevelsData> ExpLevelsData = new List<ExpLevelsData>();
    public List<WeaponData> WeaponData = new List<WeaponData>();
    public List<LootData> LootData = new List<LootData>();
    /// <summary>
    /// LeaguesData, BuffsData and ChestGen are not named like their element types, and the JSON
    /// keys must use these field names.
    /// </summary>
    public List<LeagueData> LeaguesData = new List<LeagueData>();
    public List<BuffData> BuffsData = new List<BuffData>();
    public List<PeasantCountData> PeasantCountData = new List<PeasantCountData>();
    public List<ChestTypeData> ChestTypeData = new List<ChestTypeData>();
    public List<ChestGenData> ChestGen = new List<ChestGenData>();
    public List<IslandData> IslandData = new List<IslandData>();
    public List<ResourceToGemData> ResourceToGemData = new List<ResourceToGemData>();
    public List<TimeToGemData> TimeToGemData = new List<TimeToGemData>();
    public List<PriceToGoldData> PriceToGoldData = new List<PriceToGoldData>();
    public List<LocalizationData> LocalizationData = new List<LocalizationData>();

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Fills the tables from the data file's JSON (one array per table, named as the field), as
    /// the scene would deserialize them; makes the provider first if the scene has none.
    /// </summary>
    public static DataProvider LoadFrom(string json)
    {
        // AddComponent on a new active GameObject runs Awake at once, which sets Instance to the
        // same component again.
        if (Instance == null)
        {
            Instance = new GameObject("DataProvider").AddComponent<DataProvider>();
        }
        JsonData root = JsonMapper.ToObject(json);
        // Public, Instance and DeclaredOnly select just the list fields declared here; the static
        // Instance and inherited MonoBehaviour members are skipped.
        foreach (FieldInfo field in typeof(DataProvider).GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
        {
            // Keys missing from the JSON leave that table as it was, so a partial file keeps
            // earlier data.
            if (root.Keys.Contains(field.Name))
            {
                // Each array is written back to JSON text and read again as the field's list type,
                // so the UnitData array becomes a List<UnitData>. The field gets a new list, so
                // references kept to the old list do not see the new data.
                field.SetValue(Instance, JsonMapper.ToObject(root[field.Name].ToJson(), field.FieldType));
            }
        }
        return Instance;
    }
}
