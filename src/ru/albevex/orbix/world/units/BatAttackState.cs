/*
 * Bat attack that aims once when its attack animation starts and leaves Update empty. After each
 * attack it resets the view rotation and goes back to idle.
 */
using ru.albevex.orbix.settings;
using UnityEngine;

namespace ru.albevex.orbix.world.units
{
    public class BatAttackState : ArcherAttackState
    {
        protected override void Attack()
        {
            // The base attack runs first, so the shot leaves before the view is reset and the idle
            // animation starts.
            base.Attack();

            controller.View.SetRotateZ(0);
            animatorHelper.SetAnimatorBool(currentAttackAnimation, false);
            animatorHelper.PlayAnimation("idle");         
        }
        public override void Update()
        {
        }

        protected override void StartAttackAnim()
        {            
            base.StartAttackAnim();
            Aim();
        }
    }
}
