/*
 * Product data row that pairs a level with its experience point value.
 */
using System;

namespace ru.albevex.orbix.external.models
{
   [Serializable]
    public class ExpLevelsData : ProductData
    {
        public int Level;
        public int ExpPoints;
    }
}
