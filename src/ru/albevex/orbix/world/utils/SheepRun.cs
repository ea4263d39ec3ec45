/*
 * Handles the sheep's reaction to a tap. It plays "tap" at once, begins the actual run through the
 * base StartAction half a second later, and ends the run after a random 2 or 3 seconds. Ending the
 * run hands control back to roaming on the controller. The run keeps the facing of the walk state.
 */
using System;
using IoC;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.units;
using UnityEngine;

namespace ru.albevex.orbix.world.utils
{
    public class SheepRun : CitizenRunState
    {
        #region Fields

        protected ICooldownItem cooldownItemExclamation;
        protected ICooldownItem cooldownItemRun;

        [Inject]
        public ICooldownManager CooldownManager { protected get; set;}
        public SheepController sheepController;
        public UnitMoveState moveState;
        #endregion
        #region Methods
        public override void StartAction()
        {
            animatorHelper.PlayAnimation("tap");
            cooldownItemExclamation = CooldownManager.AddCooldown(0.5f, null, base.StartAction);
            // The int overload of Random.Range excludes 4, so the run lasts 2 or 3 seconds.
            cooldownItemRun = CooldownManager.AddCooldown(UnityEngine.Random.Range(2, 4), null, StopRun);
            // Copies the walk state's facing so the sheep runs the way it already looks.
            direction = moveState.GetDirection();
            UpdateVelocity();
        }

        private void StopRun()
        {
            StopAction();
            CooldownManager.RemoveCooldown(cooldownItemRun);
            sheepController.StartRoaming();
        }

        public override void StopAction()
        {
            base.StopAction();
            // Cancels both timers, so a stopped run cannot restart through base.StartAction or
            // call StopRun later.
            CooldownManager.RemoveCooldown(cooldownItemRun);
            CooldownManager.RemoveCooldown(cooldownItemExclamation);
        }
        #endregion
    }
}
