/*
 * Selects "idle2" as the animation key used by the OncePlayAnimationRoamingState base.
 */
using ru.albevex.orbix.world.units;

namespace ru.albevex.orbix.world.utils
{

    public class PeasantIdle2RoamingState : OncePlayAnimationRoamingState
    {
        protected override string GetAnimationKey()
        {
            return "idle2";
        }
    }
}
