/*
 * Base for particle effects: Play starts every particle system and, after the first system's
 * duration, calls OnEndParticleEffect, which calls Stop; subclasses can override that hook.
 */
using UnityEngine;

namespace ru.albevex.orbix.world.effects
{
    public abstract class ParticleEffectBase : BaseVFX
    {
        /// <summary>
        /// Частицы
        /// </summary>
        public ParticleSystem[] particles;

        /// <summary>
        /// Начало воспроизведения
        /// </summary>
        public override void Play()
        {
            IsPlaying = true;

            foreach (ParticleSystem particle in particles)
            {
                particle.Play();
            }

            // Requires at least one entry in particles.
            Invoke("OnEndParticleEffect", particles[0].duration);
        }

        /// <summary>
        /// По окончании эффекта - остановка
        /// </summary>
        protected virtual void OnEndParticleEffect()
        {
            Stop();
        }
    }
}
