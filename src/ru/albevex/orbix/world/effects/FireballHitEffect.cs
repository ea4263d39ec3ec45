/*
 * Particle hit effect that injects its dependencies on each Play, plays its particles, then plays
 * the fireball-hit sound once.
 */
using UnityEngine;
using Assets.Common.Extensions;

namespace ru.albevex.orbix.world.effects
{
    public class FireballHitEffect : ParticleEffectBase
    {
        /// <summary>
        /// Начало воспроизведения
        /// </summary>
		public override void Play()
        {
            MonoInjection.Inject(this);

            base.Play();
            SoundManager.PlayOnce(SoundTrigger.Fireball_Hit, true);
        }
    }
}
