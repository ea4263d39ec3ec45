/*
 * Defense building that turns to face its target and passes every target change straight to its
 * running attack state.
 */
namespace ru.albevex.orbix.world.units.statesControllers
{
	public class BaseDefenseBuildingWithAimStateController : BaseDefenseBuildingStateController
	{
		public override void AttackInit(IBattleController controller)
		{
			this.controller = controller;
			InitState<BuildingAttackWithAimState>();
			InitState<FindTargetState>();
			InitState<FreezeState>();

			TransitAfterAttackState();
		}
		public override void ChangeTarget(ITargetBase target)
		{
			base.ChangeTarget(target);
			// A null target, or any state other than attack, only reaches the base call, which
			// does nothing.
			if (currentState is IAttackState && target != null)
			{
				controller.ChooseDirection(target.VulnerabilityCenter);
				GetState<IAttackState>().SetTarget(target);
			}
		}
	}
}
