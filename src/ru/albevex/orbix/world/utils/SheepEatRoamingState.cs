/*
 * Selects "eat" as the animation key for the idle-state base class.
 */
using ru.albevex.orbix.world.units;
using UnityEngine;

namespace ru.albevex.orbix.world.utils
{

    public class SheepEatRoamingState : IdleRoamingState
    {
        protected override string GetAnimationKey()
        {
            return "eat";
        }
    }
}
