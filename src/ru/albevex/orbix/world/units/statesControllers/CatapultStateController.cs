/*
 * Catapult: a ranged ground unit that uses its own attack state and otherwise follows the ranged
 * ground flow, including stepping back from targets that do not move.
 */
namespace ru.albevex.orbix.world.units.statesControllers
{
	public class CatapultStateController : BaseGroundRangeUnitStateController
	{
		public override void AttackInit(IBattleController controller)
		{
			this.controller = controller;
			InitState<IdleState>();
			InitState<DieState>();
			InitState<GroundUnitWalkState>();
			InitState<CatapultAttackState>();
			InitState<FallingState>();
			InitState<LandState>();
			InitState<ComeAwayTargetState>();
			InitState<FreezeState>();
			if (controller.IsAgritTargetAfterStartAttack())
			{
				// The attack state's start hook asks the attacked unit to prioritize this
				// catapult.
				SubscribeAfterStart<IAttackState>(SetThisForAttack);
			}
		}

		public override void BarrakInit(IBattleController controller)
		{
			this.controller = controller;
			InitState<IdleState>();
		}
	}
}
