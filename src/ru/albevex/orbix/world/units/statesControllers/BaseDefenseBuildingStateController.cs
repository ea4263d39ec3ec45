/*
 * Cycles a defense building between idle and attack during a battle. Freezing ends the same way an
 * attack does, and any other state leaves the building with no state. FixedUpdate does nothing
 * outside an attack, so states neither start nor update.
 */
namespace ru.albevex.orbix.world.units.statesControllers
{
	public class BaseDefenseBuildingStateController : BaseStateController
	{
		protected override void OnStateStopped()
		{
			if (currentState is IIdleState)
			{
				TransitAfterIdleState();
			}else if (currentState is IAttackState)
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
		public override void AttackInit(IBattleController controller)
		{
			this.controller = controller;
			InitState<BaseUnitAttackState>();
			InitState<FindTargetState>();
			InitState<FreezeState>();

			// Starts by scheduling whichever initialized state implements IIdleState; if none
			// does, GetState returns null and EnterState schedules nothing.
			TransitAfterAttackState();


		}

		/// <summary>
		/// The barracks view creates no states for a building, so it never starts or updates one
		/// there.
		/// </summary>
		public override void BarrakInit(IBattleController controller)
		{

		}

		protected override void TransitAfterAttackState()
		{
			EnterState<IIdleState>();
		}

		protected void TransitAfterIdleState()
		{
			EnterState<IAttackState>();
		}

		/// <summary>
		/// Buildings never walk, so this leaves the current state as it is.
		/// </summary>
		public override void StartWalkOrIdle()
		{

		}

		public override void FixedUpdate()
		{
			if (!AttackManager.IsInAttack)
			{
				return;
			}
			base.FixedUpdate();
		}
	}
}
