/*
 * Extends product data with level, hit points, build-time parts, experience and town hall level,
 * and combines the four time parts into seconds.
 */
using System;

namespace ru.albevex.orbix.external.models
{
    [Serializable]
    public class BattleEntity : ProductData
    {
        public int Level;
        public int MaxHP;
        public int BuildTimeD;
        public int BuildTimeH;
        public int BuildTimeM;
        public int BuildTimeS;
        public int ExpGained;
        public int TownHallLevel;

        public int BuildTime
        {
            get
            {
                // Example: D=1, H=2, M=3, S=4 gives 4 + 60*(3 + 60*(2 + 24*1)) = 93784 seconds.
                return BuildTimeS + 60*(BuildTimeM + 60*(BuildTimeH + 24*BuildTimeD));
            }
        }

        public override string ToString()
        {
            return base.ToString() + " (lvl " + Level + ")";
        }
    }
}
