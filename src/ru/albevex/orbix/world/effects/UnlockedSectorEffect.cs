namespace ru.albevex.orbix.world.effects
{
    // Plays over a sector when it becomes available.
    public class UnlockedSectorEffect : ParticleEffectBase
    {
    }
}
