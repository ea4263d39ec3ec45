/*
 * Bat flow: flying walk, its own attack state and take-off, with the take-off stop handled the
 * same way as for the other flying units.
 */
namespace ru.albevex.orbix.world.units.statesControllers
{
	public class BatStateController : BaseUnitStateController
	{
		public override void AttackInit(IBattleController controller)
		{
			this.controller = controller;
			InitState<IdleState>();
			InitState<DieState>();
			InitState<AirUnitWalkState>();
			InitState<BatAttackState>();
			InitState<TakeOffState>();
			InitState<FreezeState>();
			if (controller.IsAgritTargetAfterStartAttack())
			{
				// Subscribed only when the controller asks for it; SubscribeAfterStart ignores the
				// call if no IAttackState was initialized.
				SubscribeAfterStart<IAttackState>(SetThisForAttack);
			}

		}

		public override void BarrakInit(IBattleController controller)
		{
			this.controller = controller;
			InitState<IdleState>();
		}

		protected override void OnStateStopped()
		{
			// Take-off is checked before the shared routing, which has no case for it.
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
