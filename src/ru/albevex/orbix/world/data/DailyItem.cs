/*
 * Holds one daily offer whose buy price doubles with each purchase already made.
 */
using System;
using UnityEngine;

namespace ru.albevex.orbix.world.data
{
    public class DailyItem
    {
        public DailyItem()
        {
        }

        public int Id { get; set; }
        public DailyItemType Type { get; set; }
        public int Count { get; set; }
        public int BuyCount { get; set; }
        public int Price { get; set; }

        /// <summary>
        /// Computes Price times 2^BuyCount, so Price 50 with BuyCount 3 gives 400.
        /// </summary>
        public int GetBuyPrice()
        {
            return Price*(int)Math.Pow(2, BuyCount);
        }
    }
}
