/*
 * Row that gives the maximum count of a building type or category for a town hall level.
 */
using System;

namespace ru.albevex.orbix.external.models
{

    [Serializable]
    public class BuildingLimitData
    {
        public int BuildingTypeID;
        public int BuildingCategoryID;
        public int TownhallLevel;
        public int Max;
    }
}
