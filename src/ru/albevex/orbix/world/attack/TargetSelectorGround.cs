/*
 * Uses distance-based selection unchanged, adding no filtering or ordering of its own.
 */
using ru.albevex.orbix.world.units;
using ru.albevex.orbix.world.model.sectors;

namespace ru.albevex.orbix.world.attack
{
    public class TargetSelectorGround : TargetSelectorDistance
    {
        public TargetSelectorGround() : base()
        {
        }
    }
}
