/*
 * Blood particle effect that takes all its behaviour from ParticleEffectBase.
 */
using UnityEngine;


namespace ru.albevex.orbix.world.effects
{
    public class BloodEffect : ParticleEffectBase
    {
    }
}
