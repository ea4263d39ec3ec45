/*
 * Sets up a Tesla tower whose attack is OneShootAttackState, plus target search and freeze, then
 * calls the inherited after-attack transition once all three exist.
 */
using System.Xml.Serialization;
using UnityEngine;

namespace ru.albevex.orbix.world.units.statesControllers
{
    public class TeslaStateController : BaseDefenseBuildingStateController
    {
        public TeslaStateController()
        {
        }

        public override void AttackInit(IBattleController controller)
        {
            this.controller = controller;
            this.InitState<OneShootAttackState>();
            this.InitState<FindTargetState>();
            this.InitState<FreezeState>();
            this.TransitAfterAttackState();
        }
    }
}
