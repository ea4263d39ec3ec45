/*
 * Idle variant that turns its animation bool off on stop, unless destroyed. It cancels its pending
 * cooldown and, when continuing, goes to walking instead of a random state.
 */
using ru.albevex.orbix.world.units;
using UnityEngine;

namespace ru.albevex.orbix.world.utils
{

    public class PeasantIdleRoamingState : IdleRoamingState
    {
        public override void StopState(bool goToNextState, bool isDestroyed)
        {
            if (!isDestroyed)
            {
                stateController.animatorHelper.SetAnimatorBool(GetAnimationKey(), false);
            }
            this.stateController.CooldownManager.RemoveCooldown(this.currentCooldown);
            if (goToNextState)
            {
                this.stateController.PlayState<WalkRoamingState>();
            }
        }
    }
}
