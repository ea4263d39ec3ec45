/*
 * Gathers targets within attack range and appends the town hall picked by the same side flag,
 * whatever its distance.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ru.albevex.orbix.world.units
{
	public class PlayersTargetsProvider : BaseTargetsProvider
	{
		public PlayersTargetsProvider()
		{
		}

        public override List<ITargetBase> GetTargets()
        {
            float radius = currentUnit.GetAttackRange();
            // The range is raised to at least 0.5, then divided by the sector arc length. Example:
            // range 0.2 becomes 0.5, and with arc length 0.25 gives 2.
            if (radius < 0.5f)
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
