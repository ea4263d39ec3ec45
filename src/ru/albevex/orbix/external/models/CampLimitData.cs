/*
 * Counts of available sectors and islands for each town hall level.
 */
using System;

namespace ru.albevex.orbix.external.models
{

    [Serializable]
    public class CampLimitData
    {
        public int THLevel;
        public int SectorsAvailable;
        public int IslandsAvailable;
    }
}
