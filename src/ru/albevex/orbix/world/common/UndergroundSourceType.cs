/*
 * Defines three kinds of underground source. Each has a byte id and the production building types
 * that can draw on it. Every instance registers itself in a shared table keyed by that id.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ru.albevex.orbix.world.common
{
    public class UndergroundSourceType
    {

        private UndergroundSourceType(byte typeId, List<BuildingType> productionBuildingType)
        {
            this.TypeId = typeId;
            this.ProductionBuildingType = productionBuildingType;
            UndergroundSourceTypes.Add(typeId, this);
        }

        /// <summary>
        /// Declared ahead of the three instances so that it exists when their constructors add to
        /// it. The keys are the byte ids: Water is 0, Gold is 1 and Material is 2.
        /// </summary>
        public static readonly Dictionary<byte, UndergroundSourceType> UndergroundSourceTypes = new Dictionary<byte, UndergroundSourceType>();

        public static readonly UndergroundSourceType Gold = new UndergroundSourceType(1, new List<BuildingType>(){ BuildingType.GoldMine});
        public static readonly UndergroundSourceType Water = new UndergroundSourceType(0, new List<BuildingType>(){ BuildingType.FishFarm, BuildingType.MeatFarm,BuildingType.BreadFarm});
        public static readonly UndergroundSourceType Material = new UndergroundSourceType(2, new List<BuildingType>(){ BuildingType.IronFarm, BuildingType.StoneFarm,BuildingType.WoodFarm});
  

        public byte TypeId { get; private set; }
        
        public List<BuildingType> ProductionBuildingType { get; private set; }


    

        /// <summary>
        /// Matches by BuildingTypeId rather than by reference, so a separate BuildingType object
        /// with the same id still matches. For example, Water accepts FishFarm, MeatFarm or
        /// BreadFarm.
        /// </summary>
        public bool IsConnectBuilding(BuildingType building)
        {
            foreach (var building1 in ProductionBuildingType)
            {
                if (building1.BuildingTypeId == building.BuildingTypeId)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
