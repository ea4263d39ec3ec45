/*
 * Sets up a mortar tower with MortairAttackState, target search and freeze, then starts its
 * inherited transition logic.
 */
using UnityEngine;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.units;
using ru.albevex.orbix.world.units.statesControllers;

public class MortairStateController : BaseDefenseBuildingStateController
{
    public MortairStateController()
    {
    }

    public override void AttackInit(IBattleController controller)
    {
        this.controller = controller;
        this.InitState<MortairAttackState>();
        this.InitState<FindTargetState>();
        this.InitState<FreezeState>();
        // Called last, once every state it may enter is registered.
        this.TransitAfterAttackState();
    }
}
