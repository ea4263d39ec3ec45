/*
 * Plain data holder for one deck entry: id, type, count and position index.
 */
using System;
using UnityEngine;

namespace ru.albevex.orbix.world.data
{
    public class DeckItem
    {
        public DeckItem()
        {
        }

        public int Id { get; set; }

        public int Type { get; set; }

        public int Count { get; set; }

        public int Index { get; set; }

    }
}
