/*
 * Plays the Smoke animation, finding the Animator if unassigned; StopAnimator forwards to Stop.
 */
using UnityEngine;

namespace ru.albevex.orbix.world.effects
{ 
	public class MortarSmokeEffect : BaseVFX
	{
		public Animator animator;

		public override void Play()
		{
			if(animator == null)
			{
				animator =  GetComponent<Animator>();
			}

			animator.Play("Smoke");
		}

		public void StopAnimator()
		{
			Stop();
		}
	}

}
