/*
 * Keeps a bait unit idle for as long as it stands on an island, and kills it once no island is
 * left beneath it. Every stopped state, whichever it was, schedules idle again, so the bait has no
 * walk or attack branch.
 */
using ru.albevex.orbix.world.units;

namespace ru.albevex.orbix.world.units.statesControllers
{
	public class BaitStateController : BaseGroundUnitStateController
	{
		public override void AttackInit(IBattleController controller)
		{
			this.controller = controller;
			InitState<IdleState>();
			InitState<FreezeState>();
			InitState<DieState>();
			EnterState<IIdleState>();
		}
		protected override void OnStateStopped()
		{
			TransitAfterIdleState();
		}

		protected override void TransitAfterIdleState()
		{
			EnterState<IIdleState>();
		}

		public override void FixedUpdate()
		{
			// The inherited ground check runs first; the die state scheduled below wins, because
			// EnterState keeps only the latest nextState.
			base.FixedUpdate();
			// Уход с острова
			if (GetController<IGroundUnitController>().IsOnIsland
				&& !GetController<IUnitController>().isStatic
				&& !GetController<IUnitController>().isFreeze
				&& UserPlanet.IsAbsentIslandUnderTheUnit(controller.GetPosition()))
			{
				ForceStopCurrentState();
				this.EnterState<IDieState>();
			}
		}
	}
}
