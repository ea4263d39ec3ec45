/*
 * Restricts a unit on the Sector layer to targets on the Sector layer. Units on other layers
 * accept any layer, still ground-only.
 */
using ru.albevex.orbix.world.common;

namespace ru.albevex.orbix.world.units
{
    public class EnemiesTargetsForGroundUnits : EnemiesTargetsOnlyGround
    {
        public EnemiesTargetsForGroundUnits()
        {
        }

        public override bool CheckTarget(ITargetBase target)
        {
            return base.CheckTarget(target) && (currentUnit.GetTargetBase().GetLayer() != SectorLayerType.Sector || target.GetLayer() == SectorLayerType.Sector);
        }
    }
}
