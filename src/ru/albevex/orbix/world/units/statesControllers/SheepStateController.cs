/*
 * Drives a ground unit whose attack is its death. SheepDieState receives the unit's weapon at
 * setup, and reaching attack distance after a walk enters that state instead of an ordinary
 * attack.
 */
using UnityEngine;

namespace ru.albevex.orbix.world.units.statesControllers
{
    public class SheepStateController : BaseGroundUnitStateController
    {
        public SheepStateController()
        {
        }

        public override void AttackInit(IBattleController controller)
        {
            this.controller = controller;
            this.InitState<IdleState>();
            this.InitState<SheepDieState>();
            this.InitState<GroundUnitWalkState>();
            this.InitState<BaseUnitAttackState>();
            this.InitState<FallingState>();
            this.InitState<LandState>();
            this.InitState<FreezeState>();
            this.InitState<VictoryState>();

            // SetWeapon must run after InitState, since GetState needs the state to be registered
            // already.
            this.GetState<SheepDieState>().SetWeapon(controller.GetWeapon());

            if (controller.IsAgritTargetAfterStartAttack())
            {
                this.SubscribeAfterStart<IAttackState>(this.SetThisForAttack);
            }
        }

        protected override void TransitAfterWalkState()
        {
            if (this.controller.CheckAttackDistance())
            {
                this.EnterState<SheepDieState>();
            }
            else if (this.controller.FindTarget(true))
            {
                this.EnterState<IWalkState>();
            }
            else
            {
                this.EnterState<IdleState>();
            }
        }
    }
}
