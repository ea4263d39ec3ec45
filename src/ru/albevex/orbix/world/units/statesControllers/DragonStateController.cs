/*
 * Dragon flow: flying walk, its own attack state and take-off; it repeats the air unit take-off
 * routing.
 */
namespace ru.albevex.orbix.world.units.statesControllers
{
	public class DragonStateController : BaseUnitStateController
	{
		public override void AttackInit(IBattleController controller)
		{
			this.controller = controller;
			InitState<IdleState>();
			InitState<DieState>();
			InitState<AirUnitWalkState>();
			InitState<DragonAttackState>();
			InitState<TakeOffState>();
			InitState<FreezeState>();
			if (controller.IsAgritTargetAfterStartAttack())
			{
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
			if (currentState is ITakeOffState)
			{
				// After take-off the dragon walks to a found target or idles.
				TransitAfterTakeOffState();
			}
			else
			{
				base.OnStateStopped();
			}
			
		}

		/// <summary>
		/// Same choice as after landing: walk if FindTarget(true) succeeds, idle otherwise.
		/// </summary>
		protected void TransitAfterTakeOffState()
		{
			StartWalkOrIdle();
		}
	}
}
