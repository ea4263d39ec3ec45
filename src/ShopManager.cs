/*
 * Implements IShopManager in a minimal form: the three properties are plain auto-properties that
 * only store what callers assign, and every query and purchase method throws
 * NotImplementedException as soon as it is called, before looking at its arguments. Code that
 * receives this implementation through IShopManager can read and write newBuildingDataType,
 * newBuildingTypeID and OnStateChanged, but must not call any of its methods, or must catch the
 * exception.
 */
using System;
using System.Collections.Generic;
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.world.model;

public class ShopManager : IShopManager
{
    public Type newBuildingDataType { get; set; }

    public int newBuildingTypeID { get; set; }

    /// <summary>
    /// OnStateChanged is never raised by this class; handlers assigned here run only if other code
    /// invokes the delegate.
    /// </summary>
    public Action<ShopState> OnStateChanged { get; set; }
    /// <summary>
    /// Like every method below, it throws at once, so callers get no default value such as zero or
    /// an empty list.
    /// </summary>
    public int GetBuildingNumber(Type buildingDataType, int buildingTypeID)
    {
        throw new NotImplementedException();
    }

    public int GetMaxBuildingNumber(Type buildingDataType, int buildingTypeID)
    {
        throw new NotImplementedException();
    }

    public int GetRequiredTownhallLevelForBuildingNumber(Type buildingType, int buildingTypeID, int buildingNumber)
    {
        throw new NotImplementedException();
    }

    public IslandCostData GetIslandCostData(int number)
    {
        throw new NotImplementedException();
    }

    public bool IsShieldInCooldown(int id)
    {
        throw new NotImplementedException();
    }

    public List<T> GetInfo<T>() where T : ProductData
    {
        throw new NotImplementedException();
    }

    public List<ResourceBuildingData> GetResourceStoragesInfo()
    {
        throw new NotImplementedException();
    }

    public List<ResourceBuildingData> GetResourceProducersInfo()
    {
        throw new NotImplementedException();
    }

    public List<BuildingData> GetMilitaryInfo()
    {
        throw new NotImplementedException();
    }

    public bool TryBuyBuilding(Type buildingDataType, int buildingTypeID)
    {
        throw new NotImplementedException();
    }

    public void TryBuyShield(int shieldTypeID)
    {
        throw new NotImplementedException();
    }

    public void UseTreasure(TreasureData treasureData)
    {
        throw new NotImplementedException();
    }

    public bool TryBuyFrontDecoration(int decorationID)
    {
        throw new NotImplementedException();
    }

    public bool TryBuyBackDecoration(int decorationID)
    {
        throw new NotImplementedException();
    }

    public bool TryBuyTerrainType(int typeID)
    {
        throw new NotImplementedException();
    }

    public bool TryBuyObstacles(int obbstaclesID)
    {
        throw new NotImplementedException();
    }

    public List<FrontDecorationData> GetFrontDecorations()
    {
        throw new NotImplementedException();
    }

    public List<BackDecorationData> GetBackDecorations()
    {
        throw new NotImplementedException();
    }

    public List<ObstacleData> GetObstacles()
    {
        throw new NotImplementedException();
    }
}
