/*
 * Accepts only targets on the ground that also pass the base exclusion check.
 */
namespace ru.albevex.orbix.world.units
{
	public class PlayersTargetsGroundProvider : PlayersTargetsProvider
	{
        public PlayersTargetsGroundProvider()
		{
		}
       
		public override bool CheckTarget(ITargetBase target)
		{
			return base.CheckTarget(target) && target.IsOnGround;
		}
	}
}
