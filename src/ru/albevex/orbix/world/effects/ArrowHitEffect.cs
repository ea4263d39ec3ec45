/*
 * Plays the base particle effect, then plays the archer success sound once.
 */
using UnityEngine;

using ru.albevex.orbix.world.units;
using Assets.Common.Extensions;

namespace ru.albevex.orbix.world.effects
{
    public class ArrowHitEffect : ParticleEffectBase
    {
        public ArrowHitEffect()
        {

        }

        public override void Play()
        {
            base.Play();
            mmController.SoundManager.PlayOnce(SoundTrigger.Archer_Success, true);
        }
    }
}
