/*
 * League record with a rank, a demotion limit, a cup range, a victory bonus kept as text, and a
 * byte league type and level.
 */
using System;

namespace ru.albevex.orbix.external.models
{

    [Serializable]
    public class LeagueData
    {
        public string NameKey;
        public int Rank;
        public int DemotionLimit;
        public int MinCups;
        public int MaxCups;
        public string VictoryBonus;

        public byte LeagueType;
        public byte LeagueLevel;
    }
}
