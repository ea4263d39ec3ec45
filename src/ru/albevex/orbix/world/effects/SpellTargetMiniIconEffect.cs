namespace ru.albevex.orbix.world.effects
{
    // The target spell's icon over an affected unit or building; fades out over its lifetime.
    public class SpellTargetMiniIconEffect : BaseMiniIconEffect
    {
    }
}
