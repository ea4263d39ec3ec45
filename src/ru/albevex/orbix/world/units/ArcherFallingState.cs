/*
 * Falling state for archers that can end the fall early. On each Update, once the controller's
 * current target is within attack distance, it clears the parachuting flag and raises OnStop with
 * IsFallingEnd false; ForceStop sets IsFallingEnd true.
 */
using ru.albevex.orbix.settings;
using UnityEngine;
using IoC;
using Assets.Common.Extensions;

namespace ru.albevex.orbix.world.units
{
    public class ArcherFallingState : FallingState, IArcherFallingState
    {
        public bool IsFallingEnd { get; protected set; }

        #region Update region

        public override void Update()
        {
            base.Update();

            if (controller.CurrentTarget != null && controller.CheckAttackDistance())
            {
                IsFallingEnd = false;
                animatorHelper.SetAnimatorBool(ParachutingAnimationKey, false);
                OnStop.TryCall();
            }
        }

        public override void ForceStop()
        {
            IsFallingEnd = true;
            base.ForceStop();
        }
        #endregion
    }
}
