/*
 * Ranged ground unit flow: after walking up to a target that never moves, the unit first steps
 * back from it through the come-away state and then attacks. Targets that move are attacked
 * straight away.
 */
namespace ru.albevex.orbix.world.units.statesControllers
{
	public class BaseGroundRangeUnitStateController : BaseGroundUnitStateController
	{
		protected override void OnStateStopped()
		{
			if (currentState is IComeAwayTargetState)
			{
				TransitAfterComeAwayTargetState();
			}
			else
			{
				base.OnStateStopped();
			}
		}

		protected virtual void TransitAfterComeAwayTargetState()
		{
			EnterState<IAttackState>();
		}

		protected override void TransitAfterWalkState()
		{
			// With no current target this takes the attack branch.
			if (controller.CurrentTarget != null && !controller.CurrentTarget.IsDynamic)
			{
				EnterState<IComeAwayTargetState>();
			}
			else
			{
				EnterState<IAttackState>();
			}
		}
	}
}
