/*
 * Accepts air units wherever they are, and any other target only while it is on the ground.
 */
namespace ru.albevex.orbix.world.units
{
	public class PlayersNonParachutingTargetsProvider : PlayersTargetsProvider
	{
		public PlayersNonParachutingTargetsProvider()
		{
		}

		public override bool CheckTarget(ITargetBase target)
		{
			IUnitController unit = target as IUnitController;
			return base.CheckTarget(target) && ((unit != null && unit.IsAirUnit()) || target.IsOnGround);
		}
	}
}
