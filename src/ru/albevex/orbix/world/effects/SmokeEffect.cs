namespace ru.albevex.orbix.world.effects
{
    // Smoke trailing a falling copter, spawned from the pool under its view.
    public class SmokeEffect : ParticleEffectBase
    {
    }
}
