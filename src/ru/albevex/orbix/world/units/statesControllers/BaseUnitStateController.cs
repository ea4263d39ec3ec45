/*
 * Shared flow for mobile units. An ended idle or attack leads to walking when FindTarget(true)
 * finds a target and to idling otherwise, and a static unit idles forever. Each fixed update first
 * advances the state machine and then, at most once every 100 fixed updates, may swap targets
 * while walking.
 */
using System;

namespace ru.albevex.orbix.world.units.statesControllers
{
	public abstract class BaseUnitStateController : BaseStateController
	{

		protected BaseUnitStateController()
		{
		}

		protected override void OnStateStopped()
		{
			if (currentState is IIdleState)
			{
				TransitAfterIdleState();
			}
			else
			{
				base.OnStateStopped();
			}

		}

		protected virtual void TransitAfterIdleState()
		{
			// A static unit re-enters idle after each idle ends, so it never walks.
			if (!GetController<IUnitController>().isStatic)
			{
				StartWalkOrIdle();
			}
			else
			{
				EnterState<IIdleState>();
			}
		}

		protected override void TransitAfterAttackState()
		{
			// FindTarget(true) both searches and reports success; walking starts only when it
			// succeeds.
			if (controller.FindTarget(true))
			{
				EnterState<IWalkState>();
			}
			else
			{
				EnterState<IIdleState>();
			}
		}

		protected virtual void SetThisForAttack()
		{
			// Only unit targets can be asked to respond; buildings and other targets are skipped.
			var unit = controller.CurrentTarget as IUnitController;
			if (unit != null)
			{
				unit.SetPriorityTarget(controller.GetTargetBase(), false);
			}
		}

		public override void StartWalkOrIdle()
		{
			if (controller.FindTarget(true))
			{
				this.EnterState<IWalkState>();
			}
			else
			{
				this.EnterState<IIdleState>();
			}
		}

		protected void BaseFixedUpdate()
		{
			base.FixedUpdate();
		}

		// Смена цели
		// Через 100 кадров
		private int oldTryChangeTargetFrame = 0;
		protected virtual void TryChangeTarget()
		{
			// The gap uses the absolute difference, so a counter that moves backwards also waits
			// 100 frames; the first try runs once the counter reaches 100.
			if (Math.Abs(oldTryChangeTargetFrame - SpawnUnitManager.FixedUpdateCount) < 100)
			{
				return;
			}
			oldTryChangeTargetFrame = SpawnUnitManager.FixedUpdateCount;
			// Если сейчас нет цели или цель трудно доступна, то всегда пытаемся поменять цель(сохранение этой цели не гарантируется)
			if (controller.CurrentTarget != null && !controller.CurrentTarget.IsUnvailableForAttack && controller.CurrentTarget is BaitController)
			{
				return;
			}

			bool isWalkState = IsInState<IWalkState>();
			bool isTestChanged = false;
			if (isWalkState)
			{
				isTestChanged = controller.TestChangeTarget();
			}
			TestLogger.AddLog("FixedUpdate", isWalkState + " " + isTestChanged); 
			// Walking restarts toward the new target only if the test says to switch and a target
			// is found.
			if (isWalkState && isTestChanged && controller.FindTarget(true))
			{
				ForceStopCurrentState();
				this.EnterState<IWalkState>();
			}
		}


		public override void FixedUpdate()
		{
			// The scheduled state starts and the current one updates before retargeting, so a
			// restart requested here begins on the next fixed update.
			BaseFixedUpdate();
			TryChangeTarget();
		}
	}
}
