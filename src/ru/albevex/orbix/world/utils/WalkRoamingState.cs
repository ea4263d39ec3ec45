/*
 * Roaming state that walks the unit. It starts the move state and schedules a stop after a random
 * 3, 4 or 5 seconds (ints, upper bound excluded). When stopping on its own, it hands over to a
 * random other roaming state.
 */
using System;
using Assets.Common.Extensions;
using UnityEngine;
using ru.albevex.orbix.world.managers;
using Random = UnityEngine.Random;
using ru.albevex.orbix.world.units;


namespace ru.albevex.orbix.world.utils
{
    public class WalkRoamingState : RoamingBaseState
    {

        protected IUnitMoveState moveState;
        protected ICooldownItem currentCooldown;


        public WalkRoamingState(IUnitMoveState moveState)
        {

            this.moveState = moveState;
        }

        public override void StartState()
        {
            moveState.StartAction();
            currentCooldown = this.stateController.CooldownManager.AddCooldown(Random.Range(3, 6), null, StopState);
        }
        public override void StopState(bool goToNextState, bool isDestroyed)
        {
            // A destroyed unit skips StopAction.
            if (!isDestroyed)
            {
                moveState.StopAction();
            }
            // Removing the cooldown keeps an external stop from being followed by the timed one.
            this.stateController.CooldownManager.RemoveCooldown(this.currentCooldown);
            if (goToNextState)
            {
                this.stateController.PlayRandomState();
            }
        }
    }
}
