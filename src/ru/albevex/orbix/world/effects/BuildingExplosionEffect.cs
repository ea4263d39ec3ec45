/*
 * Explosion particle effect that also plays a mortar explosion sound.
 */
using UnityEngine;


namespace ru.albevex.orbix.world.effects
{
    public class BuildingExplosionEffect : ParticleEffectBase
    {
        public override void Play()
        {
            // Injecting here ensures SoundManager is set even if Play runs before Start.
            MonoInjection.Inject(this);
            base.Play();
            SoundManager.PlayOnce(SoundTrigger.Mortar_Explosion, true);
        }
    }
}
