/*
 * Teleport cost text for each town hall level, converted on demand into a cached ResourceMap.
 */
using System;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.external.models;

namespace ru.albevex.orbix.external.models
{

    [Serializable]
    public class TeleportCostData
    {
        public int THLevel;
        private ResourceMap _cost;
        public String TeleportCost;


        public ResourceMap GetResourceBuildCost()
        {
            // The conversion runs only on the first call. Later edits to TeleportCost are not
            // seen, and every caller shares the same map.
            if (_cost == null)
            {
                _cost = ResourceMap.StringToResourceMap(TeleportCost);
            }
            return _cost;
        }

    }
}
