/*
 * Ground unit flow with island physics: each fixed update checks whether the ground under the unit
 * has gone, and if so drops it into a fall, which leads to landing and then walking or idling.
 * Stops of a fall or a landing are handled here, and every other stop goes to the shared unit
 * transitions.
 */
namespace ru.albevex.orbix.world.units.statesControllers
{
	public class BaseGroundUnitStateController : BaseUnitStateController
	{
		public override void AttackInit(IBattleController controller)
		{
			this.controller = controller;
			InitState<IdleState>();
			InitState<DieState>();
			InitState<GroundUnitWalkState>();
			InitState<BaseUnitAttackState>();
			InitState<FallingState>();
			InitState<LandState>();
			InitState<FreezeState>();
			InitState<VictoryState>();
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
			if (currentState is IFallingState)
			{
				TransitAfterFallingState();
			}else if(currentState is ILandState)
			{
				TransitAfterLandState();
			}
			else
			{
				base.OnStateStopped();
			}
			
		}

		protected virtual void TransitAfterLandState()
		{
			StartWalkOrIdle();
		}


		protected virtual void TransitAfterFallingState()
		{
			EnterState<ILandState>();
		}

		public override void FixedUpdate()
		{
			base.FixedUpdate();
			// Уход с острова
			if (GetController<IGroundUnitController>().IsOnIsland 
				&& !GetController<IUnitController>().isStatic 
				&& !(currentState is FallingState)
				&& !GetController<IUnitController>().isFreeze 
				&& UserPlanet.IsAbsentIslandUnderTheUnit(controller.GetPosition()))
			{
				// The state is stopped before the fall is scheduled; its OnStop is unsubscribed,
				// so its own transition cannot replace the fall.
				ForceStopCurrentState();
				this.EnterState<IFallingState>();
			}

		}
		public override bool CanStartWalk()
		{
			// A unit that is falling or landing cannot start walking, even if the base allows it.
			return base.CanStartWalk() && currentState != GetState<IFallingState>() && currentState != GetState<ILandState>();
		}

	}
}
