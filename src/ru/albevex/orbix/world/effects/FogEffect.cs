/*
 * Plays a fog animation, then each frame fades the sprite's alpha linearly from 1 at Play to 0
 * after cooldown seconds.
 */
using UnityEngine;

namespace ru.albevex.orbix.world.effects
{
	public class FogEffect : BaseVFX
	{
		public SpriteRenderer sr;

		public Animator animator;

		private float cooldown;

		private float playTime;
			
		
		public void Init(float cooldown)
		{
			this.cooldown = cooldown;
		}

		public override void Play()
		{
			if(animator == null)
			{
				animator =  GetComponent<Animator>();
			}

			animator.Play("FogEffect");

			playTime = Time.time;
		}

		void Update()
		{
			// E.g. with cooldown 2, alpha is 0.5 one second after Play.
			float alpah = 1 - (Time.time - playTime) / cooldown;
			sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, alpah);
		}
	}
}
