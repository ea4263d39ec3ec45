/*
 * Base roaming state that triggers its animation once through PlayAnimation, waits a random time
 * between MinTime and MaxTime, then moves to another random state. Unlike IdleRoamingState it sets
 * no bool, so StopState only cancels the cooldown.
 */
using UnityEngine;
using ru.albevex.orbix.world.utils;
using Random = UnityEngine.Random;
using ru.albevex.orbix.world.managers;

namespace ru.albevex.orbix.world.units
{
    public abstract class OncePlayAnimationRoamingState: RoamingBaseState
    {
        protected ICooldownItem currentCooldown;

        protected abstract string GetAnimationKey();

        protected virtual float MinTime()
        {
            return 3;
        }

        protected virtual float MaxTime()
        {
            return 6;
        }

        public override void StartState()
        {
            stateController.animatorHelper.PlayAnimation(GetAnimationKey());

            currentCooldown = stateController.CooldownManager.AddCooldown(Random.Range(MinTime(), MaxTime()), null, () =>
            {
                StopState();
            }, 0, 1);
        }

        public override void StopState(bool goToNextState = true, bool isDestroyed = false)
        {
            // Cancelling first means a manual stop leaves no pending callback that would start yet
            // another state.
            stateController.CooldownManager.RemoveCooldown(currentCooldown);

            if (goToNextState)
            {
                stateController.PlayRandomState();
            }
        }
    }
}
