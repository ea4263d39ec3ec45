/*
 * Throw buff icon that uses BaseMiniIconEffect's fade without changes.
 */
namespace ru.albevex.orbix.world.effects
{
    public class BigBossThrowBuffEffect : BaseMiniIconEffect
    {
    }
}
