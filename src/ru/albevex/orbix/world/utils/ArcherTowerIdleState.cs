/*
 * Idle roaming state using the "idle" animation key, with MinTime 10 and MaxTime 25.
 */
using UnityEngine;

namespace ru.albevex.orbix.world.utils
{
    public class ArcherTowerIdleState : IdleRoamingState
    {
        protected override string GetAnimationKey()
        {
            return "idle";
        }

        protected override float MinTime()
        {
            return 10;
        }

        protected override float MaxTime()
        {
            return 25;
        }
    }
}
