/*
 * Walks a ground unit around the planet to a point from which it can attack its target, while
 * easing its drawn height to the terrain below. Initialize fixes a per-unit row fraction, sets the
 * height instantly and picks the target. Start ends the state at once if the target is already in
 * range. Otherwise it intersects the walking circle (sector or island radius) with a circle of
 * attack range around the target, caching the result for static targets, and turns the angle to
 * that point into equal steps plus a remainder. Update rotates one step per call, adjusts the
 * height when the sector changes, and applies the remainder on the last step.
 */
using System.Collections.Generic;
using System.Linq;
using ru.albevex.orbix.attack;
using ru.albevex.orbix.settings;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.world.model.sectors;
using ru.albevex.orbix.world.utils;
using ru.albevex.orbix.world.common;
using Assets.Common.Extensions;
using UnityEngine;

namespace ru.albevex.orbix.world.units
{
	public class GroundUnitWalkState : BaseUnitWalkState,IGroundUnitWalkState
	{

		protected float sinA;
		protected float cosA;
		protected float angelMove;
		protected float RowAsPct { get; set; }
		protected IGroundUnitController groundUnitController;


		protected Vector2 point;
         

		#region Constructor

		public GroundUnitWalkState() { }

		#endregion

		public override void Initialize(IBattleController battleController)
		{
			base.Initialize(battleController);
			groundUnitController = battleController as IGroundUnitController;
			// Spreads units over 15 rows: unit number 0 gives 0, 7 gives 0.5, 14 gives 1, and 15
			// wraps back to 0.
			RowAsPct = (currentUnitNumber % 15) / 14.0f;

			InstantSetHeight();
			InitTarget();
		}

		protected virtual float GetRange()
		{
			float coef = controller.IsBeTreatedAsPersecution(target) ? 0.9F : 1f;

			// For example, an attack range of 100 and a vulnerability radius of 50 give 150, or
			// 145 when the target counts as a persecution.
			return controller.GetAttackRange(target) + target.VulnerabilityRadius * coef;
		}

		/// <summary>
		/// Returns false after calling Stop when the target is already in range, which tells Start
		/// to abort. True means the unit should keep walking.
		/// </summary>
		protected virtual bool CheckAttackDistance()
		{
			if (controller.CheckAttackDistance(target))
			{
				Stop();
				return false;
			}
			return true;
		}

	    protected virtual bool IsNearestPoint()
	    {
	        return true;
	    }

		public override void Start()
		{
			base.Start();

			if (target != null && !target.IsUnvailableForAttack && !controller.GetTargetBase().IsUnvailableForAttack)
			{
				
				float range = GetRange();

				if (!CheckAttackDistance())
				{
					return;
				}

                bool hasIntersection;
                Vector2[] points = null;

			    if (!target.IsDynamic)
			    {
			        // The cache key is the target, the walking radius and the range. A null result
			        // means a cache miss and falls through to computing the points.
			        points = AttackCacheManager.TryGetPositionsForAttack(target, controller.GetTargetBase().GetLayer() == SectorLayerType.Sector ? UserPlanet.GetSectorsRadius() : UserPlanet.GetIslandsRadius(), range);
			    }

			    if (points == null)
			    {
			        points = BattleHelper.GetPointOfCirclesIntesection(0, 0,
			            controller.GetTargetBase().GetLayer() == SectorLayerType.Sector ? UserPlanet.GetSectorsRadius() : UserPlanet.GetIslandsRadius(), target.VulnerabilityCenter.x, target.VulnerabilityCenter.y,
			            range, out hasIntersection);

			        if (!target.IsDynamic)
			        {
			            AttackCacheManager.CachePositionsForAttack(target, controller.GetTargetBase().GetLayer() == SectorLayerType.Sector ? UserPlanet.GetSectorsRadius() : UserPlanet.GetIslandsRadius(), range, points);
			        }
			    }
			    else
			    {
			        // A cached array stands in for the intersection flag: an empty cached array
			        // means no intersection.
			        hasIntersection = points.Length > 0;
			    }


				if (hasIntersection)
				{
				    if (points.Length > 1)
				    {
				        point = BattleHelper.ChoosePoint(controller.GetPosition(), points[0], points[1], IsNearestPoint());
				    }
				    else
				    {
				        point = points[0];
				    }
				}
				if (!hasIntersection)
				{
					ToReactNotHasIntersection(controller.GetTargetBase().GetLayer() == SectorLayerType.Island);
				    // movementSpeed is in degrees per step. The direction sign is negated, so
				    // direction 1 rotates by a negative angle. The sine and cosine are computed
				    // once for reuse in Update.
				    angelMove = -controller.GetDirection() * movementSpeed * Mathf.Deg2Rad;
                    sinA = Mathf.Sin(angelMove);
                    cosA = Mathf.Cos(angelMove);
					return;
				}

				angelMove = -controller.GetDirection() * movementSpeed * Mathf.Deg2Rad;
				sinA = Mathf.Sin(angelMove);
				cosA = Mathf.Cos(angelMove);
	            float angelBetween = Mathf.Abs(Mathf.DeltaAngle(UserPlanet.GetAngleByCoords(point), UserPlanet.GetAngleByCoords(controller.GetPosition())));

                // For example, 10 degrees at 0.75 degrees per step gives 13 steps, and restAngle =
                // 10 % 0.75 = 0.25 is added on the last step.
                fixedUpdateCount = Mathf.FloorToInt(Mathf.Abs(angelBetween / movementSpeed));

				// At least one step is kept so that Update runs, applies restAngle, and reaches
				// Stop on a later call.
				if (fixedUpdateCount < 1)
					fixedUpdateCount = 1;

				restAngle = Mathf.Abs(angelBetween % movementSpeed);
			}
		}
		protected override void Stop()
		{
			base.Stop();
		}
		

		protected virtual void ToReactNotHasIntersection(bool IsInland)
		{
			if (IsInland)
			{
				// On an island with no reachable point, the unit heads for the border sector that
				// needs fewer steps and walks the angle to it.
				IPlanetSector pointParentPlanetSector = GetIslandBorderForTheShortestPath(controller.GetTargetBase().GetSector().Index, target.GetSector().Index);
				unitController.ChooseDirection(pointParentPlanetSector.transform.position);

				float angelBetween = Mathf.Abs(Mathf.DeltaAngle(UserPlanet.GetAngleByCoords(controller.GetPosition()), UserPlanet.GetAngleByCoords(pointParentPlanetSector.transform.position)));
				fixedUpdateCount = Mathf.FloorToInt(Mathf.Abs(angelBetween / movementSpeed));

				if (fixedUpdateCount < 1)
					fixedUpdateCount = 1;
			}
			else
			{
				// Off an island, an unreachable target ends the state immediately through
				// ForceStop and the OnStop callback.
				ForceStop();

				OnStop.TryCall();

				return;
			}
		}

		public void InstantSetHeight()
		{
			// Uses the island under the target base's vulnerability center, or the sector there
			// when there is no island.
			var planetSector = UserPlanet.GetIslandByWorldPosition(controller.GetTargetBase().VulnerabilityCenter);
			planetSector = planetSector ?? UserPlanet.GetSectorByWorldPosition(controller.GetTargetBase().VulnerabilityCenter);
			SetTargetHeight(planetSector);

			groundUnitController.Height = this.TargetHeight;
			controller.View.SetHeight(this.TargetHeight);

			// Depth is the height plus currentUnitNumber / 100, so units at the same height still
			// get distinct draw order.
			SetDepth(ConvertHeightToZ(controller.View.GetHeight()));
		}

		public override void Update()
		{
			
			base.Update();

			if (!CheckWalkCondition()) return;

			if (controller.GetTargetBase().IsUnvailableForAttack)
			{
				ForceStop();
				return;
			}
			CheckGroundHeight();
			

			if (fixedUpdateCount > 0)
			{
                
			    Vector3 pos = transform.position;
			    Vector2 planetCenter = GetPlanetCenter();
			    // Rotates the position by angelMove using the cached sine and cosine. The next
			    // line turns the root by the same number of degrees, so the unit stays aligned
			    // with the surface.
			    transform.position = new Vector2(pos.x * cosA - pos.y * sinA + planetCenter.x, pos.x * sinA + pos.y * cosA + planetCenter.y);
				
				transform.localRotation = Quaternion.Euler(transform.localEulerAngles.x, transform.localEulerAngles.y, transform.localEulerAngles.z + -controller.GetDirection() * movementSpeed);
				MoveY();
				fixedUpdateCount--;
				if (fixedUpdateCount == 0)
				{
					transform.RotateAround((Vector3) GetPlanetCenter(), Vector3.forward, -controller.GetDirection() * restAngle);
				}
			}
			else
			{
				Stop();
			}
		}
		protected void MoveY()
		{
			if (fixedUpdateCountForHeight > 0)
			{
				controller.View.AddHeight(stepY);
				groundUnitController.Height += stepY;
				SetDepth(groundUnitController.Height + currentUnitNumber / 100f);
				fixedUpdateCountForHeight--;
			}
		}
		protected void CheckGroundHeight()
		{
			if (groundUnitController.IsOnIsland)
			{
				TargetHeight = 0;
				return;
			}


			if (isSectorChanged)
			{
				SetTargetHeight(controller.GetTargetBase().GetSector());

				// For example, a target height of 30, a current height of 10 and speedY = 2 give
				// 10 steps of +2 each, applied by MoveY.
				fixedUpdateCountForHeight = Mathf.RoundToInt(Mathf.Abs(TargetHeight - groundUnitController.Height)/ speedY);
				stepY = speedY * Mathf.Sign(TargetHeight - groundUnitController.Height);
			}
		}

		public void SetTargetHeight(IPlanetSector currentSector)
		{
			
			// Island sectors use half the height range of ordinary sectors.
			float coefHeigth = currentSector.GetSectorLayerType() == SectorLayerType.Island ? 0.5f : 1f;
			int minHeight = 0; 
			float maxHeight = (UserPlanet.GetUnitGroundHeightMaxHeight() - UserPlanet.GetUnitGroundHeightMinHeight()) * coefHeigth;
			var form = (TerrainShape)(currentSector.GetRealForm() % 100);
			// Each branch picks a band of the range by row: units on the island layer and over
			// lakes use 0.4 to 1, buildings that can still be attacked, obstacles and mountains
			// use the low band 0 to 0.6, and other ground uses the full range.
			if (controller.GetTargetBase().GetLayer() == SectorLayerType.Island)
			{
                TargetHeight = Mathf.Lerp(minHeight, maxHeight, Mathf.Lerp(0.4f, 1f, RowAsPct));

			}
			else if (currentSector.HasBuilding() && !currentSector.GetBuilding().IsUnvailableForAttack|| currentSector.GetObstacle() != null || form == TerrainShape.Mountain)
			{
                TargetHeight = Mathf.Lerp(minHeight, maxHeight, Mathf.Lerp(0f, 0.6f, RowAsPct));
			}
			else if (form == TerrainShape.Lake)
			{
				TargetHeight = Mathf.Lerp(minHeight, maxHeight, Mathf.Lerp(0.4f, 1f, RowAsPct));
			}
			else
			{
			    TargetHeight = Mathf.Lerp(minHeight, maxHeight, RowAsPct);
			}

			// Dividing by the root's x scale expresses the height in the root's local units.
			TargetHeight = TargetHeight / controller.GetRootGameObject().transform.localScale.x;
		}

		public float ConvertHeightToZ(float height)
		{
			return height + currentUnitNumber / 100f;
		}

        public void SetDepth(float depth)
        {
            controller.View.bodyGameObject.transform.SetPositionZ(depth);
        }

		protected IPlanetSector GetIslandBorderForTheShortestPath(int index, int targetIndex)
		{
			Dictionary<float, int> distances = new Dictionary<float, int>();
			Dictionary<float, IPlanetSector> angels = new Dictionary<float, IPlanetSector>();

			// For each direction, -1 and 1, steps through sector indices while sectors belong to
			// an island, counting the steps. It then adds the shorter wrapped index distance from
			// the first non-island sector to the target.
			foreach (int angelMove in new int[] {-1, 1})
			{
				int currentIndex = index;
				int distance = 0;
				while (UserPlanet.GetIsland(currentIndex) != null)
				{
					distance++;
					currentIndex = UserPlanet.NormalizeIndex(currentIndex + angelMove);
				}

				angels.Add(angelMove, UserPlanet.GetSector(currentIndex));
				distance += Mathf.Min(UserPlanet.NormalizeIndex(targetIndex - currentIndex),
					UserPlanet.NormalizeIndex(currentIndex - targetIndex));
				distances.Add(angelMove, distance);


			}

			// On a tie, the -1 direction wins.
			return angels[distances[-1f] <= distances[1f] ? -1 : 1f];
		}
	}
}
