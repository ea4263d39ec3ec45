/*
 * Walks a patrol unit toward the controller's PatrolTarget. The unit stops at the target's
 * vulnerability radius rather than at attack range, never ends early because of attack distance,
 * and passes false instead of true when choosing between two approach points. Start records the
 * chosen point in unitController.TestPoint.
 */
using ru.albevex.orbix.world.model;

namespace ru.albevex.orbix.world.units
{
    public class GroundPatrolWalkState : OnlyLastLayerWalkState, IGroundPatrolWalkState
	{
		#region Constructor

        public GroundPatrolWalkState() { }

		#endregion

		protected override void InitTarget()
		{
			target = (controller as IPatrolUnitController).PatrolTarget;
		}

		protected override float GetRange()
		{
			return target.VulnerabilityRadius;
		}

		public override void Start()
		{
			
			base.Start();
			if (target.GetSector().GetSectorLayerType() == controller.GetTargetBase().GetSector().GetSectorLayerType())
			{
			}
			unitController.TestPoint = point;


		}

		protected override bool CheckAttackDistance()
		{
			return true;
		}

		protected override bool IsNearestPoint()
		{
			return false;
		}

		protected override void Stop()
		{
			base.Stop();
		}
	}
}
