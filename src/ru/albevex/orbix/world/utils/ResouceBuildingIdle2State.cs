/*
 * Resource-building idle state using the "idle2" animation key.
 */
using UnityEngine;

namespace ru.albevex.orbix.world.utils
{
    public class ResouceBuildingIdle2State : ResourceBuildingIdleAnimation
    {
        protected override string GetAnimationKey()
        {
            return "idle2";
        }
    }
}
