/*
 * Fireball trail that adds nothing to the arrow trail effect it extends.
 */
namespace ru.albevex.orbix.world.effects
{
    public class FireBallTrailEffect : ArrowTrailEffect
    {

    }
}
