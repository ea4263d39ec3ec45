/*
 * Converts between total experience and level, where moving from level n-1 to n costs
 * (n-1)*EXP_STEP_FOR_LEVEL. Reaching level L therefore needs STEP*L*(L-1)/2 in total.
 */
using ru.albevex.orbix.settings;
using UnityEngine;

namespace ru.albevex.orbix.world.utils
{
    public static class UserProfileHelper
    {
        /// <summary>
        /// Subtracts each level's cost until the remainder falls short. With STEP 100 and exp 250:
        /// 250-100=150, which is below the next cost of 200, so the result is level 2.
        /// </summary>
        public static int GetLevelOfExp(int exp)
        {
            int level = 1;
            int nextExpierience = GetMaxExperienceForLevel(level + 1);
            int lastNextExpierience = exp;
            int levelDelta = 0;
            while (lastNextExpierience >= nextExpierience)
            {
                lastNextExpierience -= nextExpierience;
                levelDelta++;
                nextExpierience = GetMaxExperienceForLevel(level + levelDelta + 1);
            }
            level += levelDelta;
            return level;
        }

        public static int GetExpOnCurrentLevel(int exp, int level)
        {
            // Subtracts the total needed to reach the given level. With STEP 100, exp 250 and
            // level 2, that is 250-100=150.
            return exp - (level*(level - 1)*(Settings.EXP_STEP_FOR_LEVEL/2));
        }

        public static int GetMaxExperienceForLevel(int level)
        {
            return (level - 1) * Settings.EXP_STEP_FOR_LEVEL;
        }

        public static int GetExperienceByTime(int time)
        {
            // Experience grows with the square root of time, so 3600 gives 60.
            return Mathf.FloorToInt(Mathf.Sqrt(time));
        }
    }
}
