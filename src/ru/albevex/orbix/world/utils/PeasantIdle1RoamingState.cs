/*
 * Selects "idle1" as the animation key used by the OncePlayAnimationRoamingState base.
 */
using ru.albevex.orbix.world.units;

namespace ru.albevex.orbix.world.utils
{

    public class PeasantIdle1RoamingState : OncePlayAnimationRoamingState
    {
        protected override string GetAnimationKey()
        {
            return "idle1";
        }
    }
}
