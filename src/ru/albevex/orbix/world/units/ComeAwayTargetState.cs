/*
 * Walks a ground unit away from a target that lies inside its blind spot, until it reaches the
 * edge of that blind spot. Start projects the target onto the unit's own ring and turns the unit
 * to face it. DefineDirection then picks the walking side from the neighbouring sectors.
 * DefineWalkDistance turns the arc to the blind-spot edge into a count of fixed steps for the
 * inherited walk.
 */
using Assets.Common.Extensions;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.utils;
using UnityEngine;

namespace ru.albevex.orbix.world.units
{
	public class ComeAwayTargetState : GroundUnitWalkState, IComeAwayTargetState
    {
		protected Vector2 targetPosition;

		/// <summary>
		/// Runs after ChooseDirection has faced the target, so each ChangeDirection turns the unit
		/// away from it. On an island, a lone neighbour, or a building on just one side, fixes the
		/// direction at 1 or -1; no neighbours or a tie simply turns away. The sector branch calls
		/// both neighbours without null checks, so it relies on both existing.
		/// </summary>
		protected void DefineDirection()
		{
			var targetSector = target.GetSector();
			if (target.GetLayer() == SectorLayerType.Island)
			{
				if (targetSector.GetLeftSector() != null && targetSector.GetRightSector() == null)
				{
					if (unitController.GetDirection() == 1)
						unitController.ChangeDirection();
				}
				else if (targetSector.GetLeftSector() == null && targetSector.GetRightSector() != null)
				{
					if (unitController.GetDirection() == -1)
						unitController.ChangeDirection();
				}
				else if (targetSector.GetLeftSector() != null && targetSector.GetRightSector() != null)
				{
					if (targetSector.GetLeftSector().HasBuilding() && !targetSector.GetRightSector().HasBuilding())
					{
						if (unitController.GetDirection() == -1)
							unitController.ChangeDirection();
					}
					else if (!targetSector.GetLeftSector().HasBuilding() && targetSector.GetRightSector().HasBuilding())
					{
						if (unitController.GetDirection() == 1)
							unitController.ChangeDirection();
					}
					else
						unitController.ChangeDirection();
				}
				else
					unitController.ChangeDirection();
			}
			else
			{
				if (targetSector.GetLeftSector().HasBuilding() && !targetSector.GetRightSector().HasBuilding())
				{
					if (unitController.GetDirection() == -1)
						unitController.ChangeDirection();
				}
				else if (!targetSector.GetLeftSector().HasBuilding() && targetSector.GetRightSector().HasBuilding())
				{
					if (unitController.GetDirection() == 1)
						unitController.ChangeDirection();
				}
				else
					unitController.ChangeDirection();
			}

		}

		protected void DefineWalkDistance()
		{
			float blindSpot = controller.GetBlindSpot();

			bool isIntersection;
			float unitAngle = UserPlanet.GetAngleByCoords(controller.GetPosition());
			float targetAngle = UserPlanet.GetAngleByCoords(targetPosition);
			float deltaAngle = Mathf.DeltaAngle(unitAngle, targetAngle);
			// Step direction that would lead from the unit toward the target. forward is true when
			// the unit now faces the other way, and it selects which of the two circle
			// intersections is used.
			int walkDirection = (int) (-Mathf.Sign((deltaAngle)));
			bool forward = walkDirection != unitController.GetDirection();
			Vector2 intersection = BattleHelper.GetPointOfCirclesIntesection(controller.GetPosition(), 0, 0,
					controller.GetTargetBase().GetLayer() == SectorLayerType.Sector ? UserPlanet.GetSectorsRadius() : UserPlanet.GetIslandsRadius(),
					targetPosition.x, targetPosition.y, blindSpot, out isIntersection, forward);

			if (isIntersection)
			{
				var walkAngle = Mathf.Abs(Mathf.DeltaAngle(UserPlanet.GetAngleByCoords(intersection),UserPlanet.GetAngleByCoords(controller.GetPosition())));
				// Example: a 12° arc at 0.5° per step gives 24 fixed updates.
				fixedUpdateCount = Mathf.RoundToInt(Mathf.Abs(walkAngle/ movementSpeed));
			}
			else
			{
				Debug.LogError("Error! Intersection must exist!");
			}
		}

		#region BaseState implementation

		public override void Start()
		{
			target = controller.CurrentTarget;

			if (target == null || target.IsUnvailableForAttack)
			{
				Stop();
				return;
			}

			animatorHelper.SetAnimatorBool(WalkingAnimationKey, true, 1f);

			targetPosition = UserPlanet.GetPointByAngle(UserPlanet.GetAngleByCoords(target.VulnerabilityCenter),
				controller.GetTargetBase().GetLayer() == SectorLayerType.Island);

		    // The unit walks only when the target is within its blind spot; otherwise it stops at
		    // once.
		    if (controller.GetBlindSpot() >= Vector2.Distance(controller.GetPosition(), targetPosition))
		    {

                unitController.ChooseDirection(targetPosition);
                DefineDirection();

		        DefineWalkDistance();
                SyncWalkStates();
		    } 
            else
            {
                Stop();
            }

			// Per-step rotation in radians, with its sign taken from the final direction. Its sine
			// and cosine are cached in the inherited fields.
			angelMove = -controller.GetDirection() * movementSpeed * Mathf.Deg2Rad;
			sinA = Mathf.Sin(angelMove);
			cosA = Mathf.Cos(angelMove);
		}

		protected void SyncWalkStates()
		{
		    
		}

		public override void ForceStop()
		{
		    if (target != null)
		    {
		        if (!target.IsUnvailableForAttack)
		        {
		            unitController.ChooseDirection(target.VulnerabilityCenter);
		        }
		    }

		    animatorHelper.SetAnimatorBool(WalkingAnimationKey, false, 1f);
		}

		protected override void Stop()
		{
			ForceStop();
			OnStop.TryCall();
		}

		#endregion
	}
}
