/*
 * Supplies every enemy building as a patrol candidate with no range limit. The inherited
 * ground-only check still filters them.
 */
using System.Collections.Generic;

namespace ru.albevex.orbix.world.units
{
    public class BossPatrolProvider : EnemiesTargetsOnlyGround
    {
        public BossPatrolProvider()
        {
        }

        public override List<ITargetBase> GetTargets()
        {
            List<ITargetBase> targetBases = this.TargetManager.GetEnemyBuildings();

            return targetBases;
        }
    }
}
