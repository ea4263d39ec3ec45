namespace ru.albevex.orbix.world.effects
{
    // The toxic spell's icon over an affected unit or building; fades out over its lifetime.
    public class SpellToxicMiniIconEffect : BaseMiniIconEffect
    {
    }
}
