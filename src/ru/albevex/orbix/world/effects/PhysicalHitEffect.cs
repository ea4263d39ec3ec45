/*
 * Particle hit effect that injects dependencies on Start. On Stop it notifies OnEffectStopped
 * listeners and returns the object to the pool instead of running the base stop.
 */
using Assets.Common.Extensions;
using ru.albevex.orbix.world.common;
using UnityEngine;

namespace ru.albevex.orbix.world.effects
{
    public class PhysicalHitEffect : ParticleEffectBase
    {
        void Start()
        {
            MonoInjection.Inject(this);
        }

        /// <summary>
        /// Остановка
        /// </summary>
		public override void Stop()
        {
            OnEffectStopped.TryCall();

            if (gameObject != null)
            {
                GameObjectPoolManager.Unspawn(gameObject);
            }
        }
    }
}
