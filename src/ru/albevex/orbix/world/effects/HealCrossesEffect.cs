/*
 * Plays the Animate state, finding the Animator if none is assigned; stopping destroys the object.
 */
using UnityEngine;

namespace ru.albevex.orbix.world.effects
{ 
	public class HealCrossesEffect : BaseVFX
	{
		public Animator animator;

		public override void Play()
		{
			if(animator == null)
			{
				animator =  GetComponent<Animator>();
			}

			animator.Play("Animate");
		}

		public override void Stop()
		{
			Destroy(this.gameObject);
		}

	}

}
