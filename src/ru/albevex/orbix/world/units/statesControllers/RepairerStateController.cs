/*
 * Sets up a ground repair unit with idle, die, walk, RepairerAttackState, fall, land, freeze and
 * victory states. It adds no subscriptions or transitions, so all other behaviour is inherited.
 */
using ru.albevex.orbix.world.model;
using UnityEngine;

namespace ru.albevex.orbix.world.units.statesControllers
{
	public class RepairerStateController : BaseGroundUnitStateController
	{
		public RepairerStateController()
		{
		}

		public override void AttackInit(IBattleController controller)
		{
			this.controller = controller;
			this.InitState<IdleState>();
			this.InitState<DieState>();
			this.InitState<GroundUnitWalkState>();
			this.InitState<RepairerAttackState>();
			this.InitState<FallingState>();
			this.InitState<LandState>();
			this.InitState<FreezeState>();
			this.InitState<VictoryState>();
		}
	}
}
