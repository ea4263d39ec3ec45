/*
 * Enemy-side units get the plain ground check. For other units, IslandSector targets pass outright
 * and skip the exclusion mask; any other target must pass the base checks and lie off the Island
 * layer.
 */
using ru.albevex.orbix.world.model.sectors;
using ru.albevex.orbix.world.common;

namespace ru.albevex.orbix.world.units
{
	public class EnemiesTargetsWithIslandsProvider : EnemiesTargetsOnlyGround
	{
		public EnemiesTargetsWithIslandsProvider()
		{
		}

		public override bool CheckTarget(ITargetBase target)
		{
			if (currentUnit.GetTargetBase().IsEnemy)
			{
				return base.CheckTarget(target);
			}
			else
			{
				if (target is IslandSector)
				{
					return true;
				}
				else
				{
					return base.CheckTarget(target) && target.GetLayer() != SectorLayerType.Island;
				}
			}
		}
	}
}
