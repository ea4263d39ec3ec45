/*
 * Sets up a stone mortar tower with MortairStoneAttackState, FindTargetState and FreezeState, then
 * runs the inherited after-attack transition.
 */
using UnityEngine;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.model.buildings;
using ru.albevex.orbix.world.units;
using ru.albevex.orbix.world.units.statesControllers;

public class MortairStoneStateController : BaseDefenseBuildingStateController
{
	public MortairStoneStateController()
	{
	}
	public override void AttackInit(IBattleController controller)
	{
		this.controller = controller;
		this.InitState<MortairStoneAttackState>();
		this.InitState<FindTargetState>();
		this.InitState<FreezeState>();
		// Must follow the three InitState calls so the states it can enter already exist.
		this.TransitAfterAttackState();
	}
}
