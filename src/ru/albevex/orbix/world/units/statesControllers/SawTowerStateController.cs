/*
 * Sets up a saw tower with SawTowerAttackState, target search and freeze, then runs the inherited
 * after-attack transition.
 */
using UnityEngine;

namespace ru.albevex.orbix.world.units.statesControllers
{
	public class SawTowerStateController : BaseDefenseBuildingStateController
	{
		public SawTowerStateController()
		{
		}

		public override void AttackInit(IBattleController controller)
		{
			this.controller = controller;
			this.InitState<SawTowerAttackState>();
			this.InitState<FindTargetState>();
			this.InitState<FreezeState>();
			this.TransitAfterAttackState();
		}
	}
}
