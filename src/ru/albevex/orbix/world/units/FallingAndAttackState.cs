/*
 * Runs an attack state alongside a fall, and SetAttackState must be called before Start. Start
 * hands the current target to the attack, starts both, and ties the attack's OnStop to ending this
 * state. The attack only updates while the fall still has ticks left.
 */
using Assets.Common.Extensions;

namespace ru.albevex.orbix.world.units
{
	public class FallingAndAttackState : FallingState, IFallingAndAttackState
	{
		#region Excess field

		protected IAttackState attackState;

		protected ITargetBase target;
		
		#endregion

		public void SetAttackState(IAttackState attackState)
		{
			this.attackState = attackState;
		}

		protected void SetTarget(ITargetBase target)
		{
			this.target = target;
			attackState.SetTarget(target);
		}

		#region IFallingAndAttackState implementation

		public bool IsFallingEnd { get; protected set; }

		#endregion

		#region IState implementation

		public override void Start()
		{
			SetTarget(controller.CurrentTarget);
			base.Start();
			attackState.OnStop += OnStopAttackState;
			attackState.Start();

			IsFallingEnd = true;
		}

		protected void OnStopAttackState()
		{
			IsFallingEnd = false;
			attackState.ForceStop();

			OnStop.TryCall();
		}

		public override void ForceStop()
		{
			attackState.ForceStop();
			base.ForceStop();
		}

		public override void Update()
		{
			base.Update();
			if (fixedUpdateCount > 0) attackState.Update();
		}

		#endregion
	}
}
