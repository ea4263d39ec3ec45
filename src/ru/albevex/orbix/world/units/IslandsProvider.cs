/*
 * Supplies the other side's islands, which are player islands for an enemy unit, and accepts only
 * IslandSector targets. CheckTarget skips the base, so the weapon's exclusion mask is not applied.
 */
using ru.albevex.orbix.world.model.sectors;
using ru.albevex.orbix.world.common;
using System.Collections.Generic;

namespace ru.albevex.orbix.world.units
{
	public class IslandsProvider : EnemiesTargetsProvider
	{
		public IslandsProvider()
		{
		}
		public override List<ITargetBase> GetTargets()
		{
			if (currentUnit.GetTargetBase().IsEnemy)
			{
				return this.TargetManager.GetAllPlayerIslands();
			}
			else
			{
				return this.TargetManager.GetAllEnemyIslands();
			}
		}

		public override bool CheckTarget(ITargetBase target)
		{
			return target is IslandSector;
		}
	}
}
