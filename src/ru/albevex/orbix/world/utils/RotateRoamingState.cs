/*
 * Looping rotate state. StartState sets the animation bool and schedules StopState through
 * CooldownManager after a random time between MinTime and MaxTime. StopState clears the bool,
 * removes the cooldown, and, with goToNextState, plays RotateRoamingState again.
 */
using System;
using ru.albevex.orbix.world.managers;
using UnityEngine;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.model;
using IoC;

namespace ru.albevex.orbix.world.utils
{
    public class RotateRoamingState : RoamingBaseState
    {
        protected ICooldownItem currentCooldown;

        protected virtual string GetAnimationKey()
        {
            return "rotate";
        }

        protected virtual float MinTime()
        {
            return 27f;
        }

        protected virtual float MaxTime()
        {
            return 35f;
        }

        public override void StartState()
        {
            stateController.animatorHelper.SetAnimatorBool(GetAnimationKey(), true);
            // Subclasses change the range by overriding MinTime and MaxTime; the defaults draw a
            // value from 27 to 35.
            currentCooldown = stateController.CooldownManager.AddCooldown(UnityEngine.Random.Range(MinTime(), MaxTime()), null,
                StopState);
        }

        public override void StopState(bool goToNextState, bool isDestroyed)
        {
            stateController.animatorHelper.SetAnimatorBool(GetAnimationKey(), false);
            stateController.CooldownManager.RemoveCooldown(currentCooldown);
            if(goToNextState) {
                stateController.PlayState<RotateRoamingState>();
            }
        }
    }
}
