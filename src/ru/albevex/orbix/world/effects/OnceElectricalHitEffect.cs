/*
 * One-shot electrical hit that uses the particle base behaviour unchanged.
 */
namespace ru.albevex.orbix.world.effects
{
    public class OnceElectricalHitEffect : ParticleEffectBase
    {

    }
}
