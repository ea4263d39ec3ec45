/*
 * Sets up a Tesla grill tower with TeslaGrillAttackState, FindTargetState and FreezeState, then
 * runs the inherited after-attack transition.
 */
using UnityEngine;

namespace ru.albevex.orbix.world.units.statesControllers
{
    public class TeslaGrillStateController : BaseDefenseBuildingStateController
    {
        public TeslaGrillStateController()
        {
        }

        public override void AttackInit(IBattleController controller)
        {
            this.controller = controller;
            this.InitState<TeslaGrillAttackState>();
            this.InitState<FindTargetState>();
            this.InitState<FreezeState>();
            this.TransitAfterAttackState();
        }
    }
}
