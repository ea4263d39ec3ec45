/*
 * Marks a target as pointed at while a target animation plays, and clears the mark when
 * StopAnimator returns the effect to the pool.
 */
using UnityEngine;

namespace ru.albevex.orbix.world.effects
{
    public class AttackTargetEffect : BaseVFX
    {
        private ITargetBase target;

        public Animator animator;

        /// <summary>
        /// SetTarget must run first, because Play writes to the stored target.
        /// </summary>
        public override void Play()
        {
            target.HasPointer = true;
            if (animator == null)
            {
                animator = GetComponent<Animator>();
            }
            animator.Play("TargetAnimation");
        }

        public void SetTarget(ITargetBase target)
        {
            this.target = target;
        }

        public void StopAnimator()
        {
            target.HasPointer = false;
            GameObjectPoolManager.Unspawn(gameObject);
        }
    }
}
