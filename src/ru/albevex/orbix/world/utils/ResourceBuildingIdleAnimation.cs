/*
 * Base class for resource-building idle animations. When an idle ends with goToNextState, control
 * returns to WorkRoamingState, and the idle's pending cooldown is removed in either case.
 */
using UnityEngine;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.units;

namespace ru.albevex.orbix.world.utils
{
    public abstract class ResourceBuildingIdleAnimation : OncePlayAnimationRoamingState
    {
        public override void StopState(bool goToNextState, bool isDestroyed)
        {
            if(goToNextState) {
                stateController.PlayState<WorkRoamingState>();
            }

            stateController.CooldownManager.RemoveCooldown(currentCooldown);
        }
    }
}
