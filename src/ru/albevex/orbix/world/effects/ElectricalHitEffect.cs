using UnityEngine;


namespace ru.albevex.orbix.world.effects
{
    public class ElectricalHitEffect : ParticleEffectBase
    {
    	protected override void OnEndParticleEffect()
    	{
#if !ANDROID            
			Play();
#endif
    	}
	}
}
