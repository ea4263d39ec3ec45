/*
 * Defines the game's resources as fixed class instances rather than bare enum values. Each
 * instance ties a ResourceTypeEnum member to a category, production and storage building types,
 * and a display color. The private constructor registers every instance in ResourceTypes as the
 * static fields initialize, so that dictionary holds all seven. FromString finds an instance by
 * enum member name, and FromInt finds it by server id.
 */
#region

using System;
using System.Collections.Generic;
using UnityEngine;

#endregion

namespace ru.albevex.orbix.world.common
{
/** 
 * 	Resource types - enumeration of all possible resources 
 *	in the game. Starts with "Gold" i.e. 0 and then "Fish", "Bread", "Meat",
 *	"Wood", "Stone", "Iron".
 *	Order is used on server so try not to change it.
 */

public class ResourceType
{
    public readonly ResourceTypeEnum resource;

    /// <summary>
    /// Declared before the instances below because static initializers run in textual order. The
    /// dictionary therefore exists when each constructor adds itself to it.
    /// </summary>
    public static readonly Dictionary<ResourceTypeEnum, ResourceType> ResourceTypes =
        new Dictionary<ResourceTypeEnum, ResourceType>();

    /// <summary>
    /// Shortens values above 10000 to whole thousands using integer division: 12345 gives "12k",
    /// while 10000 itself stays "10000".
    /// </summary>
    public static string MakeShortValue(int val)
    {
        return val > 10000 ? val/1000 + "k" : val.ToString();
    }

    /// <summary>
    /// Registration makes each instance reachable by its enum member. A second instance with the
    /// same member would make Add throw.
    /// </summary>
    private ResourceType(ResourceTypeEnum resource, ResourceCategory category, BuildingType productionBuildingType,
        BuildingType storageBuildingType, Color color)
    {
        this.Color = color;
        this.resource = resource;
        this.Category = category;
        this.StorageBuildingType = storageBuildingType;
        this.ProductionBuildingType = productionBuildingType;
        ResourceTypes.Add(resource, this);
    }

    public static readonly ResourceType Gold = new ResourceType(ResourceTypeEnum.Gold, ResourceCategory.Gold,
        BuildingType.GoldMine, BuildingType.GoldStorage, GUIConfig.GOLD_COLOR);

    public static readonly ResourceType Fish = new ResourceType(ResourceTypeEnum.Fish, ResourceCategory.Food,
        BuildingType.FishFarm, BuildingType.FishStorage, GUIConfig.FISH_COLOR);

    public static readonly ResourceType Bread = new ResourceType(ResourceTypeEnum.Bread, ResourceCategory.Food,
        BuildingType.BreadFarm, BuildingType.BreadStorage, GUIConfig.BREAD_COLOR);

    public static readonly ResourceType Meat = new ResourceType(ResourceTypeEnum.Meat, ResourceCategory.Food,
        BuildingType.MeatFarm, BuildingType.MeatStorage, GUIConfig.MEAT_COLOR);

    public static readonly ResourceType Wood = new ResourceType(ResourceTypeEnum.Wood,
        ResourceCategory.ConstructionMaterial, BuildingType.WoodFarm, BuildingType.WoodStorage, GUIConfig.WOOD_COLOR);

    public static readonly ResourceType Stone = new ResourceType(ResourceTypeEnum.Stone,
        ResourceCategory.ConstructionMaterial, BuildingType.StoneFarm, BuildingType.StoneStorage, GUIConfig.STONE_COLOR);

    public static readonly ResourceType Iron = new ResourceType(ResourceTypeEnum.Iron,
        ResourceCategory.ConstructionMaterial, BuildingType.IronFarm, BuildingType.IronStorage, GUIConfig.IRON_COLOR);

    public ResourceCategory Category { get; private set; }

    public Color Color { get; private set; }

    public BuildingType StorageBuildingType { get; private set; }

    public BuildingType ProductionBuildingType { get; private set; }

    /**
	 * creates resource type from string
	 * 
	 * @param str
	 *            - name of the type as enum member, e.g. "Gold", "Fish" etc.
	 * @return ResourceType with this name.
	 */

    public static ResourceType FromString(string str)
    {
        // Parses the exact member name, which is case-sensitive with this Enum.Parse overload, and
        // returns the registered instance. An unknown name throws ArgumentException.
        return ResourceTypes[(ResourceTypeEnum) Enum.Parse(typeof (ResourceTypeEnum), str)];
    }

    /// <summary>
    /// The server's resource ids, as FromInt reads them.
    /// </summary>
    public const int GOLD = 0, FISH = 1, WHEAT = 2, MEAT = 3, WOOD = 4, STONE = 5, IRON = 6;

    /// <summary>
    /// Any id outside 0 to 6, including a negative one, falls back to Gold instead of failing.
    /// </summary>
    public static ResourceType FromInt(int id)
    {
        switch (id)
        {
            case 0: return Gold;
            case 1: return Fish;
            case 2: return Bread;
            case 3: return Meat;
            case 4: return Wood;
            case 5: return Stone;
            case 6: return Iron;
            default: return Gold;
        }
    }

    /// <summary>
    /// Returns the enum member name, the same text FromString accepts, so the two convert back and
    /// forth.
    /// </summary>
    public override string ToString()
    {
        return resource.ToString();
    }
}
}
