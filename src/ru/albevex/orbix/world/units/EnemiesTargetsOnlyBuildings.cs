/*
 * Offers all buildings of the opposing side, which means player buildings when the unit is an
 * enemy, with no range limit.
 */
using ru.albevex.orbix.world.common;
using System.Collections.Generic;

namespace ru.albevex.orbix.world.units
{
    public class EnemiesTargetsOnlyBuildings : EnemiesTargetsProvider
    {
        public EnemiesTargetsOnlyBuildings()
        {
        }

        public override List<ITargetBase> GetTargets()
        {
            if (this.currentUnit.GetTargetBase().IsEnemy)
            {
                return TargetManager.GetAllPlayerBuildings();
            }

            return TargetManager.GetAllEnemyBuildings();
        }

        public override bool CheckTarget(ITargetBase target)
        {
            // Same layer rule as for ground units: a unit on the Sector layer accepts only
            // Sector-layer buildings. There is no ground check here.
            return base.CheckTarget(target) && (currentUnit.GetTargetBase().GetLayer() != SectorLayerType.Sector || target.GetLayer()==SectorLayerType.Sector);
        }
    }
}
