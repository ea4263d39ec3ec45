/*
 * Copter: flying unit flow with its own die and walk states; take-off and every other stop are
 * handled by the air unit base.
 */
namespace ru.albevex.orbix.world.units.statesControllers
{
	public class CopterUnitStateController : BaseAirUnitStateController
	{
		public override void AttackInit(IBattleController controller)
		{
			this.controller = controller;
			InitState<IdleState>();
			InitState<CopterDieState>();
			InitState<CopterWalkState>();
			InitState<BaseUnitAttackState>();
			InitState<TakeOffState>();
			InitState<FreezeState>();
			if (controller.IsAgritTargetAfterStartAttack())
			{
				// Hooked only if the controller asks the target to respond once the attack starts.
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
