/*
 * For each town hall level and chest type, holds card counts for three rarities, float upgrade
 * chances, MaxDiff limits, a gem cost and an integer chance.
 */
using System;

namespace ru.albevex.orbix.external.models
{

    [Serializable]
    public class ChestGenData
    {
        public int THLevel;
        public int ChestType;
        public int Commons;
        public int Rares;
        public int Epics;
        public float RareUpgChance;
        public float EpicUpgChance;
        public int MaxDiffCommons;
        public int MaxDiffRares;
        public int MaxDiffEpics;
        public int GemCost;
        public int Chance;
    }


}
