/*
 * Supplies every unit of the unit's own side, with player units for a non-enemy unit and no range
 * limit. Only units that pass the exclusion mask and stand on the ground are kept.
 */
using System.Collections.Generic;

namespace ru.albevex.orbix.world.units
{
	public class MedicTargetsProvider : BaseTargetsProvider
	{
		public MedicTargetsProvider()
		{
		}

		public override List<ITargetBase> GetTargets()
		{
		    if (!currentUnit.GetTargetBase().IsEnemy)
		    {
		        List<ITargetBase> list = this.TargetManager.GetAllPlayerUnits();
		        return list;
		    }
		    else
		    {
		        List<ITargetBase> list = this.TargetManager.GetAllEnemyUnits();
		        return list;
		    }
		}

		public override bool CheckTarget(ITargetBase target)
		{
			return base.CheckTarget(target) && target.IsOnGround;
		}
	}
}
