/*
 * For each town hall level, gives a price and a count for each of six resources and two card
 * rarities. These are stored as paired integer fields named after the item.
 */
using System;

namespace ru.albevex.orbix.external.models
{
    [Serializable]
    public class PriceToGoldData
    {
        public int TownhallLevel;

        public int WoodPrice;
        public int WoodCount;

        public int FishPrice;
        public int FishCount;

        public int BreadPrice;
        public int BreadCount;

        public int StonePrice;
        public int StoneCount;

        public int MeatPrice;
        public int MeatCount;

        public int IronPrice;
        public int IronCount;

        public int CommonCardPrice;
        public int CommonCardCount;

        public int RareCardPrice;
        public int RareCardCount;
    }
}
