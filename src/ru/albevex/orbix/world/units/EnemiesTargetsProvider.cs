/*
 * Gathers targets within attack range and appends the town hall chosen by the same side flag,
 * whatever its distance.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ru.albevex.orbix.world.units
{
	public class EnemiesTargetsProvider : BaseTargetsProvider
	{
		public EnemiesTargetsProvider()
		{
		}

		public override List<ITargetBase> GetTargets()
		{
		    float radius = currentUnit.GetAttackRange();
            // The range is at least 0.5, then divided by the sector arc length. Example: range 3
            // with arc length 1.5 gives 2.
            if (radius <0.5f)
            {
                radius = 0.5f;
            }
			radius = radius / Profiles.CurrentPlanet.GetSectorArcLengthAtGround();

			List<ITargetBase> list = this.TargetManager.GetAllTargetsIntoRange(currentUnit.GetPosition(), radius, false, !currentUnit.GetTargetBase().IsEnemy);
			list.Add(this.TargetManager.GetTownhallBuilding(!currentUnit.GetTargetBase().IsEnemy));

			return list;
		}
	}
}
