/*
 * Flying unit controller: after take-off the unit walks to a found target or idles, and every
 * other stop is handled by the shared unit transitions. It has no falling or land states, since it
 * has no island check.
 */
namespace ru.albevex.orbix.world.units.statesControllers
{
	public class BaseAirUnitStateController : BaseUnitStateController
	{
		public override void AttackInit(IBattleController controller)
		{
			this.controller = controller;
			InitState<IdleState>();
			InitState<DieState>();
			InitState<AirUnitWalkState>();
			InitState<BaseUnitAttackState>();
			InitState<TakeOffState>();
			InitState<FreezeState>();
			if (controller.IsAgritTargetAfterStartAttack())
			{
				// After each attack start, the attacked unit is asked to prioritize this unit as
				// its target.
				SubscribeAfterStart<IAttackState>(SetThisForAttack);
			}

		}

		public override void BarrakInit(IBattleController controller)
		{
			this.controller = controller;
			InitState<IdleState>();
		}

		/// <summary>
		/// Take-off stops only once per flight, and the unit then picks walk or idle through
		/// FindTarget(true).
		/// </summary>
		protected override void OnStateStopped()
		{
			if (currentState is ITakeOffState)
			{
				TransitAfterTakeOffState();
			}
			else
			{
				base.OnStateStopped();
			}
			
		}

		protected void TransitAfterTakeOffState()
		{
			StartWalkOrIdle();
		}
	}
}
