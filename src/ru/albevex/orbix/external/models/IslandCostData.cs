/*
 * Maps an island number to its build cost, kept as text.
 */
using System;

namespace ru.albevex.orbix.external.models
{

    [Serializable]
    public class IslandCostData
    {
        public int IslandNumber;
        public string BuildCost;
    }
}
