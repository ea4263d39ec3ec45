/*
 * Keeps every field as a string, including CanBuild and all of the IDs, so any numeric use
 * requires parsing.
 */
using System;

namespace ru.albevex.orbix.external.models
{

    [Serializable]
    public class BuildingTerrainCompatibilityData
    {
        public string CanBuild;
        public string TerrainTypeID;
        public string TerrainShapeID;
        public string BuildingCategoryID;
        public string BuildingTypeID;
    }
}
