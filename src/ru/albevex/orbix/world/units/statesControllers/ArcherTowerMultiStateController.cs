/*
 * Runs a tower that fires at several targets, with attack, target search and freeze states, and
 * lets callers replace the whole target list while it is attacking.
 */
using System.Collections.Generic;

namespace ru.albevex.orbix.world.units.statesControllers
{
	public class ArcherTowerMultiStateController : BaseDefenseBuildingStateController
	{
		public override void AttackInit(IBattleController controller)
		{
			this.controller = controller;
			InitState<ArcherTowerMultiAttackState>();
			InitState<FindTargetState>();
			InitState<FreezeState>();

			TransitAfterAttackState();
		}

		public void ChangeTargets(List<ITargetBase> targets)
		{
			// An empty list, or any state other than attack, leaves the targets unchanged; the
			// first target decides which way the tower faces.
			if (currentState is IAttackState && targets.Count > 0)
			{
				controller.ChooseDirection(targets[0].VulnerabilityCenter);
				GetState<ArcherTowerMultiAttackState>().SetTargets(targets);
			}
		}
	}
}
