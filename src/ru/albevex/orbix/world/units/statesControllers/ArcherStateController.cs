/*
 * Drives an archer through its states, adding a falling-while-shooting branch to the ranged ground
 * unit flow. When a fall step stops, the archer either lands or keeps falling while attacking, and
 * each falling-and-attack step re-checks the fall, the target and the range. Retargeting is
 * limited to once per 100 fixed updates and, unlike the base version, also runs during a plain
 * fall.
 */
using System;

namespace ru.albevex.orbix.world.units.statesControllers
{
	public class ArcherStateController : BaseGroundRangeUnitStateController
	{
		public override void AttackInit(IBattleController controller)
		{
			this.controller = controller;
			InitState<IdleState>();
			InitState<DieState>();
			InitState<GroundUnitWalkState>();
			InitState<ArcherAttackState>();
			InitState<ArcherFallingState>();
			InitState<LandState>();
			InitState<ComeAwayTargetState>();
			InitState<FallingAndAttackState>();
			InitState<FreezeState>();

			// Hands the falling-and-attack state the first initialized state implementing
			// IAttackState, so the order of the InitState calls decides which state it gets.
			GetState<IFallingAndAttackState>().SetAttackState(GetState<IAttackState>());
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
			if (currentState is IFallingAndAttackState)
			{
				TransitAfterFallingAndAttackState();
			}
			else
			{
				base.OnStateStopped();
			}
		}

		protected override void TransitAfterFallingState()
		{
			if (GetState<IArcherFallingState>().IsFallingEnd)
			{
				EnterState<ILandState>();
			}
			else
			{
				EnterState<IFallingAndAttackState>();
			}
		}

		protected virtual void TransitAfterFallingAndAttackState()
		{
			// Loops while in the air: land once the fall has ended; otherwise attack again only if
			// FindTarget(true) succeeds and the target is in range, and drop back to a plain fall
			// if not.
			if (GetState<IFallingAndAttackState>().IsFallingEnd)
			{
				EnterState<ILandState>();
			}
			else if (controller.FindTarget(true) && controller.CheckAttackDistance())
			{
				EnterState<IFallingAndAttackState>();
			}
			else
			{
				EnterState<IFallingState>();
			}
		}

		public override bool CanStartWalk()
		{
			return base.CanStartWalk() && currentState != GetState<IFallingState>() && currentState != GetState<ILandState>() && currentState != GetState<IFallingAndAttackState>();
		}

		private int oldTryChangeTargetFrame;
		protected override void TryChangeTarget()
		{
			// With the last try at frame 250, frame 320 gives a gap of 70 and returns, while frame
			// 350 gives 100 and runs; this field is separate from the base class's private one.
			if (Math.Abs(oldTryChangeTargetFrame - SpawnUnitManager.FixedUpdateCount) < 100)
			{
				return;
			}
			oldTryChangeTargetFrame = SpawnUnitManager.FixedUpdateCount;

			if (controller.CurrentTarget != null && !controller.CurrentTarget.IsUnvailableForAttack && controller.CurrentTarget is BaitController)
			{
				return;
			}

			bool isWalkState = IsInState<IWalkState>();
			bool isFallingState = IsInState<ArcherFallingState>();
			bool isTestChanged = false;
			if (isWalkState || isFallingState)
			{
				isTestChanged = controller.TestChangeTarget();
			}
			TestLogger.AddLog("FixedUpdate", isWalkState + " " + isTestChanged); 
			if (isWalkState && isTestChanged && controller.FindTarget(true))
			{
				ForceStopCurrentState();
				this.EnterState<IWalkState>();
			}
			if (isFallingState && isTestChanged && controller.FindTarget(true))
			{
				// ForceStopCurrentState unsubscribes the stopped state first, so no OnStateStopped
				// transition competes with the state scheduled here.
				ForceStopCurrentState();
				this.EnterState<FallingAndAttackState>();
			}
		}
	}
}
