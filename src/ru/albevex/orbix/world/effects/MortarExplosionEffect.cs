/*
 * Plays the mortar explosion sound and building-explosion animation; StopAnimator returns the
 * object to the pool rather than calling Stop.
 */
using UnityEngine;

namespace ru.albevex.orbix.world.effects
{ 
	public class MortarExplosionEffect : BaseVFX
	{
		public Animator animator;

		public override void Play()
		{
			if(animator == null)
			{
				animator =  GetComponent<Animator>();
			}

			SoundManager.PlayOnce(SoundTrigger.Mortar_Explosion, true);
			animator.Play("BuildingExplosion");
		}

		public void StopAnimator()
		{
			GameObjectPoolManager.Unspawn(gameObject);
		}
	}

}
