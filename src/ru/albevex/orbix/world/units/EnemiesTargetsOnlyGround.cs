/*
 * Keeps the base exclusion check and additionally rejects targets that are not on the ground.
 */
namespace ru.albevex.orbix.world.units
{
	public class EnemiesTargetsOnlyGround : EnemiesTargetsProvider
	{
		public EnemiesTargetsOnlyGround()
		{
		}

		public override bool CheckTarget(ITargetBase target)
		{
			return base.CheckTarget(target) && target.IsOnGround;
		}
	}
}
