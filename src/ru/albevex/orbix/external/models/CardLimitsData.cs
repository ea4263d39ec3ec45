/*
 * Gives a card limit and a float exchange rate for each town hall level and rarity.
 */
using System;

namespace ru.albevex.orbix.external.models
{

    [Serializable]
    public class CardLimitsData
    {
        public int THLevel;
        public int Rarity;
        public int Limit;
        public float ExchRate;
    }
}
