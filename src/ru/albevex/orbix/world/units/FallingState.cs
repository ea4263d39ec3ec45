/*
 * Moves a freshly spawned ground unit straight down to the planet surface, one fixed step per
 * Update call, while its parachute sways. Initialize caches the root transform and the ground-unit
 * view of the controller, and scales the fall speed from the unit data. Start turns the unit
 * toward its target, computes the landing point and step count in InitLanding, and shows the
 * parachute. Update advances by step until fixedUpdateCount reaches zero. Stop then snaps the unit
 * onto the landing point, or recomputes the landing if the unit was headed for an island that is
 * no longer under it.
 */
using System.CodeDom;
using ru.albevex.orbix.attack;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.model;
using Assets.Common.Extensions;
using ru.albevex.orbix.settings;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.effects;
using ru.albevex.orbix.world.utils;
using UnityEngine;

namespace ru.albevex.orbix.world.units
{
	public class FallingState : BaseUnitState, IFallingState
	{
		protected float fallingSpeedCoef;
		protected Transform transform;
		protected int fixedUpdateCount;
		protected Vector3 step;
		protected Vector3 landingPoint;
		protected float fallingMaxDistance;
		/// <summary>
		/// Base number of steps for a fall over the full fallingMaxDistance. GetFallingCoef
		/// rescales this value in place.
		/// </summary>
		protected int fallingSpeed = 415;
		protected const string ParachutingAnimationKey = "parachuting";
		protected IGroundUnitController groundUnitController;

		private float initialOscillationAngle;
		private ITargetBase myTarget;

		#region Constructor

		public FallingState() { }

		#endregion

		#region Depends

		[IoC.Inject]
		public IAttackManager AttackManager { protected get; set; }

		[IoC.Inject]
		public ISpawnUnitManager SpawnUnitManager { protected get; set; }

		#endregion


		public override void Initialize(IBattleController battleController)
		{
			base.Initialize(battleController);

            transform = controller.GetRootGameObject().transform;
            groundUnitController = battleController as IGroundUnitController;
			GetFallingCoef();

            myTarget = battleController.GetTargetBase();

		}

		protected void GetFallingCoef()
		{
			if (groundUnitController != null)
			{
				fallingMaxDistance = Settings.UNIT_SPAWN_HEIGHT - UserPlanet.GetSectorsRadius();
				// A unit FallingSpeed of 100 keeps the coefficient at 1 and fallingSpeed at 415. A
				// FallingSpeed of 200 gives 0.5, so the fall takes RoundToInt(207.5) = 208 steps.
				// Because the field itself is multiplied, each further call rescales the already
				// scaled value.
				fallingSpeedCoef = 100f / groundUnitController.GetUnitData().FallingSpeed;

				fallingSpeed = Mathf.RoundToInt(fallingSpeed * fallingSpeedCoef);
			}
		}

		public override void Start()
		{
            unitController.FindTargetAndTurn();
			
			InitLanding();
			StartParachuting();
		}

		protected void InitLanding()
		{
            var spawnSector = UserPlanet.GetSectorByWorldPosition(controller.GetPosition());
		    var angle = UserPlanet.GetAngleByCoords(controller.GetPosition());

            groundUnitController.IsOnIsland =  UserPlanet.GetIsland(spawnSector.Index) != null 
                                               && UserPlanet.IsPositionOnIsland(transform.position);
	        landingPoint = UserPlanet.GetPointByAngle(angle, groundUnitController.IsOnIsland);

			// These two points span the whole drop from spawn height to the sector radius at this
			// angle. The per-step vector below is always derived from them, even when the unit
			// lands on an island.
			var metrixPoint = UserPlanet.GetPointByAngle(angle, false);
			var metrixOriginPoint =  UserPlanet.GetPointByAngle(angle,Settings.UNIT_SPAWN_HEIGHT);
			float stepX = metrixPoint.x - metrixOriginPoint.x;
			float stepY = metrixPoint.y - metrixOriginPoint.y;

			// The step count scales with the real distance to the landing point. A unit that falls
			// from full spawn height onto the sector radius takes fallingSpeed steps; half that
			// distance takes half as many.
			fixedUpdateCount =   Mathf.RoundToInt(Vector2.Distance(controller.GetPosition(), landingPoint)/fallingMaxDistance*fallingSpeed);

			step = new Vector3(stepX / fallingSpeed, stepY / fallingSpeed, 0);
		}

		protected virtual void ParachuteTween()
		{
			if (controller.View.parachute != null)
			{
				// The sway is 10 times the sine of a phase that grows by 2π every 2 seconds of
				// fixed time. All units share SpawnUnitManager.FixedUpdateCount, so only
				// initialOscillationAngle (0 to 2 radians, set in StartParachuting) offsets one
				// unit's swing from another's.
				float angleParachute = 10f* Mathf.Sin(initialOscillationAngle + 2 * Mathf.PI * SpawnUnitManager.FixedUpdateCount * Time.fixedDeltaTime / 2f);
				controller.View.SetBaseRotateZ(angleParachute);
			}

		}
		public override void Update()
		{
			if (controller.IsDestroyed)
			{
                Stop();
				return;
			}


			if (fixedUpdateCount > 0)
			{
                transform.localPosition += step; 

                ParachuteTween();
                fixedUpdateCount--;
			}
			else
            {
                Stop();
			}
		}

		protected void StartParachuting()
		{
			animatorHelper.SetAnimatorBool(ParachutingAnimationKey, true);
			controller.View.ChackVievParachute(true);
			initialOscillationAngle = AttackManager.AttackRandom.Range(0f, 2.0f);

		}

		protected override void Stop()
		{
			// If the island the unit was aiming for has vanished beneath it, InitLanding resets
			// the landing point and the step count. The state keeps running, so Update continues
			// the fall.
			if (groundUnitController.IsOnIsland && UserPlanet.IsAbsentIslandUnderTheUnit(transform.position))
			{
				InitLanding();
				return;
			}

			if (controller.IsDestroyed)
			{
				base.Stop();
				return;
			}

			// Snapping to the exact landing point absorbs the rounding in fixedUpdateCount, so the
			// unit ends precisely on the surface.
			transform.localPosition = landingPoint;
			base.Stop();
		}

        public override void ForceStop()
        {
			HideParachute();
		}

		protected void HideParachute()
		{
			if (controller.IsDestroyed) return;
			animatorHelper.SetAnimatorBool(ParachutingAnimationKey, false);
			controller.View.ChackVievParachute(false);
			controller.View.SetBaseRotateZ(0f);
		}
    }
}
