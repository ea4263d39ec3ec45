/*
 * Attack state that keeps a rotatable view pointed at its target. Aim turns the view to the
 * target's graphic position on every Update and again just before each attack, unless the target
 * is gone or the view has no rotationTransform. Before the attack animation it faces the
 * controller toward the target. On force stop, unit controllers reset their view rotation to zero.
 */
using Assets.Attack.Weapons;
using UnityEngine;

namespace ru.albevex.orbix.world.units
{
    public class BaseUnitAttackWithAimState : BaseUnitAttackState, IAttackWithAimState
    {
        #region Update region

        protected void Aim()
        {
            if (target == null || target.IsUnvailableForAttack || controller.View.rotationTransform == null)
            {
                return;
            }
            Vector2 targetGraphicPosition = target.GraphicPosition;
            controller.View.LookAtTarget(targetGraphicPosition, controller.GetDirection());
        }
        

        public override void Update()
        {
            Aim();
            base.Update();
        }
        

        #endregion

        public void StayRight()
        {
            if (controller.View.rotationTransform == null)
            {
                return;
            }

            controller.View.SetRotateZ(0);
        }
        
        protected override void Attack()
        {
            // Aims once more right before the base attack shoots, so the shot matches the current
            // target position.
            Aim();
            base.Attack();
            
        }

        public override void ForceStop()
        {
            if (controller is IUnitController)
            {                
                StayRight();
            }

            base.ForceStop();
        }

        protected override void StartAttackAnim()
        {
            if (!target.IsUnvailableForAttack)
            {
                controller.ChooseDirection(target.GraphicPosition);
            }
            base.StartAttackAnim();
        }
    }
}
