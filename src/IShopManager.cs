/*
 * Counts built and allowed buildings per type and id, prices islands, lists catalog data by kind,
 * and attempts purchases; most TryBuy methods return a bool. State changes go to whatever is
 * assigned to OnStateChanged.
 */
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.world.managers;
using System;
using System.Collections.Generic;

public interface IShopManager
{
	/// <summary>
	/// This is a settable Action, not an event, so assigning with = replaces any earlier handler;
	/// use += to keep it.
	/// </summary>
	Action<ShopState> OnStateChanged { get; set; }

	int GetBuildingNumber(Type buildingDataType, int buildingTypeID);

    int GetMaxBuildingNumber(Type buildingDataType, int buildingTypeID);

    int GetRequiredTownhallLevelForBuildingNumber(Type buildingType, int buildingTypeID, int buildingNumber);

    IslandCostData GetIslandCostData(int number);

    bool IsShieldInCooldown(int id);

    List<T> GetInfo<T>() where T : ProductData;

	List<ResourceBuildingData> GetResourceStoragesInfo();

	List<ResourceBuildingData> GetResourceProducersInfo();

	List<BuildingData> GetMilitaryInfo();

	bool TryBuyBuilding(Type buildingDataType, int buildingTypeID);

    void TryBuyShield(int shieldTypeID);

    void UseTreasure(TreasureData treasureData);

    bool TryBuyFrontDecoration(int decorationID);

    bool TryBuyBackDecoration(int decorationID);

    bool TryBuyTerrainType(int typeID);

    bool TryBuyObstacles(int obbstaclesID);

    List<FrontDecorationData> GetFrontDecorations();

    List<BackDecorationData> GetBackDecorations();

    List<ObstacleData> GetObstacles();

    /// <summary>
    /// Together with newBuildingTypeID this names one building as a type plus an id, the same pair
    /// TryBuyBuilding takes, so the two should be set together.
    /// </summary>
    Type newBuildingDataType { get; set; }

    int newBuildingTypeID { get; set; }
}
