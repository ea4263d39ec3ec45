/*
 * Roaming state that plays the "walkingtower" animation once, overriding MinTime and MaxTime with
 * 15 and 20.
 */
using ru.albevex.orbix.world.units;
using UnityEngine;

namespace ru.albevex.orbix.world.utils
{
    public class ArcherTowerWalkingState : OncePlayAnimationRoamingState
    {
        protected override string GetAnimationKey()
        {
            return "walkingtower";
        }

        protected override float MinTime()
        {
            return 15;
        }

        protected override float MaxTime()
        {
            return 20;
        }
    }
}
