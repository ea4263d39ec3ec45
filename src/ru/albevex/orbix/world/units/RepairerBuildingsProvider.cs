/*
 * Supplies buildings of the unit's own side. On top of the inherited ground and layer rules, it
 * keeps only damaged ones with HPInPercent below 1.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ru.albevex.orbix.world.units
{
	public class RepairerBuildingsProvider : EnemiesTargetsForGroundUnits
	{
		public RepairerBuildingsProvider()
		{

		}

		public override List<ITargetBase> GetTargets()
		{
			if (currentUnit.GetTargetBase().IsEnemy)
			{
				return TargetManager.GetEnemyBuildings();
			}
		    return TargetManager.GetPlayerBuildings();
		}

	    public override bool CheckTarget(ITargetBase target)
	    {
	        return base.CheckTarget(target) && target.HPInPercent<1;
	    }
	}
}
