/*
 * Building data with an integer coefficient, whose unique id comes from PlanetHelper using TypeID
 * cast to short and the constant 4.
 */
using System;
using ru.albevex.orbix.world.utils;

namespace ru.albevex.orbix.external.models
{
    [Serializable]
    public class ResearcherBuildingData : BuildingData
    {
        public int Сoefficient;

        public override int GetUniqueId()
        {
            return PlanetHelper.GetUniqueBuildingId((short) TypeID, 4);
        }
    }
}
