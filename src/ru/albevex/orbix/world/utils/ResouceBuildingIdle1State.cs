/*
 * Resource-building idle state using the "idle1" animation key.
 */
using UnityEngine;

namespace ru.albevex.orbix.world.utils
{
    public class ResouceBuildingIdle1State : ResourceBuildingIdleAnimation
    {
        protected override string GetAnimationKey()
        {
            return "idle1";
        }
    }
}
