/*
 * Driller: a flying unit whose idle state is terminal during an attack. A mobile driller is marked
 * as dying as soon as idle starts and is destroyed when idle stops, while a static one loops in
 * idle.
 */
using Assets.Common.Extensions;

namespace ru.albevex.orbix.world.units.statesControllers
{
    public class DrillerStateController : BaseAirUnitStateController
    {
        public override void AttackInit(IBattleController controller)
        {
            this.controller = controller;
            InitState<DrillerIdleState>();
            InitState<DieState>();
            InitState<DrillerWalkState>();
            InitState<BaseUnitAttackState>();
            InitState<TakeOffState>();
            InitState<FreezeState>();
            if (controller.IsAgritTargetAfterStartAttack())
            {
                SubscribeAfterStart<IAttackState>(SetThisForAttack);
            }
            // Attached to the first initialized state implementing IIdleState, which depends on
            // the InitState order above.
            SubscribeAfterStart<IIdleState>(SetIsDyingInIdleState);
        }

        private void SetIsDyingInIdleState() {
            if (!GetController<IUnitController>().isStatic) {
                // Static drillers are left alone, matching the static branch of
                // TransitAfterIdleState.
                GetController<IUnitController>().IsDying = true;
            }
        }


        public override void BarrakInit(IBattleController controller)
        {
            this.controller = controller;
            InitState<IdleState>();
        }

        protected override void TransitAfterIdleState()
        {
            if (!GetController<IUnitController>().isStatic)
            {
                // Destroys the unit instead of scheduling a state, so nothing follows this idle.
                GetController<IUnitController>().ForceDestroy();
            }
            else
            {
                EnterState<IdleState>();
            }
        }
    }
}
