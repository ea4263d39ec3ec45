/*
 * Defense building controller that registers the attack, find-target and freeze states and then
 * moves to its after-attack transition. A target change made during an attack with a non-null
 * target turns the building toward it and hands it to the attack state.
 */
using ru.albevex.orbix.world.units;
using ru.albevex.orbix.world.units.statesControllers;
namespace ru.albevex.orbix.world.units.statesControllers
{
	public class AirDefenseStateController : BaseDefenseBuildingStateController
	{
		public AirDefenseStateController() : base() { }

        public override void AttackInit(IBattleController controller)
		{
			this.controller = controller;
			InitState<AirDefenseAttackState>();
			InitState<FindTargetState>();
		    InitState<FreezeState>();
            TransitAfterAttackState();
        }

		public override void ChangeTarget(ITargetBase target)
		{
			base.ChangeTarget(target);
			if (currentState is IAttackState && target != null)
			{
				controller.ChooseDirection(target.VulnerabilityCenter);
				GetState<IAttackState>().SetTarget(target);
			}
		}
	}
}
