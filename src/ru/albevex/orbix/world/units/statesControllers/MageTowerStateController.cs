/*
 * Runs a tower with MageTowerAttackState, target search and freeze, and retargets an attack in
 * progress when the target changes.
 */
using UnityEngine;

namespace ru.albevex.orbix.world.units.statesControllers
{
    public class MageTowerStateController : BaseDefenseBuildingStateController
    {
        public MageTowerStateController()
        {
        }

        public override void AttackInit(IBattleController controller)
        {
            this.controller = controller;
            this.InitState<MageTowerAttackState>();
            this.InitState<FindTargetState>();
            this.InitState<FreezeState>();
            this.TransitAfterAttackState();
        }

        public override void ChangeTarget(ITargetBase target)
        {
            base.ChangeTarget(target);

            // During an attack, a non-null new target turns the tower toward its vulnerability
            // centre and goes straight to the attack state. A null target only reaches the base.
            if (this.currentState is IAttackState && target != null)
            {
                controller.ChooseDirection(target.VulnerabilityCenter);
                this.GetState<IAttackState>().SetTarget(target);
            }
        }
    }
}
