/*
 * Sets up a magnet tower with MagnetAttackState, FindTargetState and FreezeState, then calls the
 * inherited after-attack transition once all three exist.
 */
using UnityEngine;

namespace ru.albevex.orbix.world.units.statesControllers
{
    public class MagnetTowerStateController : BaseDefenseBuildingStateController
    {
        public MagnetTowerStateController()
        {
        }

        public override void AttackInit(IBattleController controller)
        {
            this.controller = controller;
            this.InitState<MagnetAttackState>();
            this.InitState<FindTargetState>();
            this.InitState<FreezeState>();
            this.TransitAfterAttackState();
        }
    }
}
