/*
 * Ground targeting that also rejects frozen units. Targets that are not units get only the ground
 * check.
 */
namespace ru.albevex.orbix.world.units
{
	public class MagnetTargetsProvider : PlayersTargetsGroundProvider
	{
		public MagnetTargetsProvider()
		{
		}

		public override bool CheckTarget(ITargetBase target)
		{
		    if (target is IUnitController)
		    {
		        return base.CheckTarget(target) && !(target as IUnitController).isFreeze;
		    }
		    return base.CheckTarget(target);
		}
	}
}
