/*
 * Rotate state for mortars with a time range of 10 to 20 that replays itself when told to
 * continue. Its StopState only removes the pending cooldown and does not call SetAnimatorBool.
 */
using UnityEngine;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.model;
using IoC;

namespace ru.albevex.orbix.world.utils
{
    public class MortarRotateRoamingState : RotateRoamingState
    {
        protected override float MinTime()
        {
            return 10f;
        }

        protected override float MaxTime()
        {
            return 20f;
        }

        public override void StopState(bool goToNextState, bool isDestroyed)
        {
            stateController.CooldownManager.RemoveCooldown(currentCooldown);
            if(goToNextState) {
                stateController.PlayState<MortarRotateRoamingState>();
            }
        }
    }
}
