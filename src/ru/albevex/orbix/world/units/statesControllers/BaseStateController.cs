/*
 * Base of every unit and building state machine. It supplies injected services, typed access to
 * the controller and its view, and the default routing of a stopped state: a stopped walk leads to
 * attack, a stopped attack or freeze leads to TransitAfterAttackState, and anything else clears
 * the state. Subclasses fill their states in AttackInit or BarrakInit and refine the routing by
 * overriding OnStateStopped and the Transit methods.
 */
using Assets.Common.Extensions;
using IoC;
using ru.albevex.orbix.world.model;

namespace ru.albevex.orbix.world.units.statesControllers
{
	public abstract class BaseStateController : EventStateController, IStateController
	{
		private IUnitState _currentState;

		// Инитим состояния при атаке
		public abstract void AttackInit(IBattleController controller);

		// Инитим состояния при просмотре барака
		public abstract void BarrakInit(IBattleController controller);

		[Inject]
		public ISoundManager SoundManager { protected get; set; }

		[Inject]
		public IProfiles Profiles { protected get; set; }

		[Inject]
		public ISpawnUnitManager SpawnUnitManager { protected get; set; }

		/// <summary>
		/// Read through Profiles on every access, so it always reflects the planet that is current
		/// now.
		/// </summary>
		protected IUserPlanet UserPlanet { get { return Profiles.CurrentPlanet; } }


		protected BaseStateController()
		{
		}

		/// <summary>
		/// A direct cast: if the controller does not implement T, it throws InvalidCastException
		/// instead of returning null.
		/// </summary>
		protected T GetController<T>()
			where T : IBattleController
		{
			return (T)controller;
		}

		protected T GetInformer<T>()
			where T : UnitControllerrInformer
		{
			return (T)controller.View;
		}

		/// <summary>
		/// Runs while the stopped state is still currentState, so these type checks see the state
		/// that just ended.
		/// </summary>
		protected override void OnStateStopped()
		{
			// walk
			if (currentState is IWalkState)
			{
				TransitAfterWalkState();
			}
			else if (currentState is IAttackState)
			{
				TransitAfterAttackState();
			}
			else if (currentState is IFreezeState)
			{
				TransitAfterAttackState();
			}
			else
			{
				currentState = null;
			}
		}

		protected virtual void TransitAfterWalkState()
		{
			EnterState<IAttackState>();
		}


		protected abstract void TransitAfterAttackState();



		public virtual void ChangeTarget(ITargetBase target)
		{
		}

		public abstract void StartWalkOrIdle();

		public virtual bool CanStartWalk()
		{
			return true;
		}

		public bool IsIdleState()
		{
			return currentState is IdleState;
		}

		public bool IsFallingState()
		{
			return currentState is IFallingState;
		}

		public bool IsAttackState()
		{
			return currentState is IAttackState;
		}

		public bool IsInState<T>() where T : IUnitState
		{
			return currentState is T;
		}

		public bool IsNullState()
		{
			return currentState == null;
		}

		/// <summary>
		/// Backed by its own field, so the inherited auto-property is not used.
		/// </summary>
		public override IUnitState currentState
		{
			get { return _currentState; }
			protected set { _currentState = value; }
		}

	}
}
