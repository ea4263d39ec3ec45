/*
 * Building data with no new fields, whose unique id comes from PlanetHelper using TypeID cast to
 * short and the constant 5.
 */
using System;
using ru.albevex.orbix.world.utils;

namespace ru.albevex.orbix.external.models
{
    [Serializable]
    public class DecorBuildingData : BuildingData
    {
        public override int GetUniqueId()
        {
            return PlanetHelper.GetUniqueBuildingId((short) TypeID, 5);
        }
    }
}
