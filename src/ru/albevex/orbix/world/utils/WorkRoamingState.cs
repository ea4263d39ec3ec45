/*
 * Idle variant with animation key "work" and time bounds of 10 and 25, supplied to the idle-state
 * base class.
 */
using UnityEngine;

namespace ru.albevex.orbix.world.utils
{
    public class WorkRoamingState : IdleRoamingState
    {
        protected override string GetAnimationKey()
        {
            return "work";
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
