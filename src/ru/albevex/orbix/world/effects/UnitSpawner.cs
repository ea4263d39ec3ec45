namespace ru.albevex.orbix.world.effects
{
    // Flash at the point a dropped unit appears.
    public class UnitSpawner : ParticleEffectBase
    {
    }
}
