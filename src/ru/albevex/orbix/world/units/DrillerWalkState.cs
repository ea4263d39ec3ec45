/*
 * Moves a driller around the planet to a spot near its target. It hops in an arc when the height
 * stays the same, or climbs or sinks to the target ring as it goes. Start plans both the angular
 * step count and any height steps. Update applies one step of each per tick and stops when both
 * are done.
 */
using ru.albevex.orbix.settings;
using UnityEngine;

namespace ru.albevex.orbix.world.units
{
	public class DrillerWalkState : BaseUnitWalkState
	{
		private const float JumpHeight = 100f;
        private const float HeightEpsiolon = 10f;
		private float currentHeight;
		private float startAngle;

		protected int fixedUpdateCountMax;

		protected bool isChangeHeight;
		protected IUnitController unitController;
		protected float startY;
		protected float fallingSpeed;
        

		#region BaseState implementation

		public override void Start()
		{
			base.Start();
			
			unitController = controller as IUnitController;
			startAngle = UserPlanet.GetAngleByCoords(controller.GetPosition());

            if (target.IsUnvailableForAttack)
            {
                Stop();
                return;
            }

			float targetAngle = UserPlanet.GetAngleByCoords(target.VulnerabilityCenter);
			float sectorPart = 360f / Settings.NUM_SECTORS;

			// Spreads units over 15 slots across the middle two-thirds of one sector: slot 0 lands
			// at -sectorPart/3, slot 14 at +sectorPart/3, and slot 7 on the target's angle.
			float delta = Mathf.Lerp(-sectorPart / 3f, sectorPart / 3f, currentUnitNumber%15/14f);
			Vector2 endPosition = UserPlanet.GetPointByAngle(targetAngle + delta, true);

			TargetHeight = Vector2.Distance(endPosition, GetPlanetCenter());
			currentHeight = Vector2.Distance(controller.GetPosition(), GetPlanetCenter());
            // fixedUpdateCountMax keeps the starting count so the hop arc can be scaled.
            fixedUpdateCountMax = fixedUpdateCount = Mathf.RoundToInt(Mathf.Abs(Mathf.DeltaAngle(startAngle, UserPlanet.GetAngleByCoords(endPosition))) / movementSpeed);
      
            // This compares TargetHeight with the current height; more than 10 apart
            // means the height-change path is taken.
            isChangeHeight = Mathf.Abs(TargetHeight - currentHeight) > HeightEpsiolon;

			startY = controller.View.GetHeight();

            if (isChangeHeight)
			{
				stepY = -fallingSpeed*speedY;
				// Example: a 60-unit height gap with stepY of -4 gives 15 height ticks.
				fixedUpdateCountForHeight = Mathf.Abs(Mathf.RoundToInt(((currentHeight - TargetHeight)/stepY)));
            }
		}

		protected override void GetMovementSpeed()
		{
			IUnitController unitController = controller as IUnitController;
			if (unitController != null)
			{
				movementSpeed = unitController.GetUnitData().MovementSpeed*Time.fixedDeltaTime;
				fallingSpeed = unitController.GetUnitData().FallingSpeed*Time.fixedDeltaTime;
			}
		}

		protected override void GetSpeedY()
		{
			speedY = 8 * fallingSpeed * Mathf.PI * Settings.UNIT_SPAWN_HEIGHT / 180;
		}

		public override void Update()
		{
			if (fixedUpdateCount > 0)
			{
				transform.RotateAround(GetPlanetCenter(), Vector3.forward, -controller.GetDirection() * movementSpeed);
				fixedUpdateCount--;
			}

			if (!isChangeHeight && fixedUpdateCountMax > 0)
			{
				// The hop peaks at JumpHeight midway and is zero at both ends. With a max of 40, a
				// count of 20 gives sin(π/2) = 1, a 100-unit lift.
				float dHeight = JumpHeight * Mathf.Sin(fixedUpdateCount / (float)(fixedUpdateCountMax) * Mathf.PI);
				controller.View.SetHeight(startY + dHeight);
			}

            if (isChangeHeight && fixedUpdateCountForHeight > 0)
			{
				controller.View.AddHeight(stepY);
				fixedUpdateCountForHeight--;
			}

			if (fixedUpdateCount == 0)
			{
				// Stops only once both the walk and any height change are finished.
				if (!isChangeHeight || fixedUpdateCountForHeight == 0)
				{
				    Stop();
				}
			}
		}

		#endregion
	}
}
