/*
 * Makes a unit jump along the planet surface to the sector that holds its current target. Start
 * faces the target sector's position and splits the angle into equal steps at 36.3 degrees per
 * second plus a remainder. It also speeds the jump animation so it lasts exactly as long as the
 * move. Update rotates one step per call and traces the height: a spring rise toward 200 during
 * the first half of the steps, then a linear drop back. The last step restores the start height
 * and applies the remaining angle.
 */
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.world.model.sectors;
using ru.albevex.orbix.world.utils;
using UnityEngine;
namespace ru.albevex.orbix.world.units
{
	public class JampBetweenTheIslandsState : BaseUnitState, IJampState
	{
		protected Vector2 point;
		protected int fixedUpdateCount;
		protected int fixedUpdateCountForHeight;
		protected float movementSpeed;
		protected float restAngle;

		protected Transform transform;
		
		protected float speedY;

		protected string JampUpAnimationKey = "jampUp";

		protected int heightFixedUpdateCount;
		protected int maxHeightFixedUpdateCount;
		protected float height = 200f;
		private float startHeight;
		private Vector3 targetPoint;
		private Vector3 startPoint;

		
		public JampBetweenTheIslandsState() { }

		public override void Start()
		{
			transform = controller.GetRootGameObject().transform;
			// With a fixedDeltaTime of 0.02, one step is 0.726 degrees.
			movementSpeed = 36.3f * Time.fixedDeltaTime;
            IPlanetSector targetSector = controller.CurrentTarget.GetSector();

            point = targetSector.transform.position;

            unitController.ChooseDirection(point);
            float angelBetween = Mathf.Abs(Mathf.DeltaAngle(UserPlanet.GetAngleByCoords(point), UserPlanet.GetAngleByCoords(controller.GetPosition())));

			fixedUpdateCount = Mathf.FloorToInt(Mathf.Abs(angelBetween / movementSpeed));

			if (fixedUpdateCount < 1)
				fixedUpdateCount = 1;
			restAngle = Mathf.Abs(angelBetween % movementSpeed);
			// The rise lasts half the steps, rounded down. For example, 21 steps give 10 rising
			// steps, and the rest descend.
			heightFixedUpdateCount = (int)(fixedUpdateCount / 2f);
			maxHeightFixedUpdateCount = heightFixedUpdateCount;
			speedY = height / heightFixedUpdateCount;
		    
            startHeight = controller.View.GetHeight();

			// For example, 50 steps at 0.02 seconds last 1 second, which gives an animation speed
			// of 1.
			float animationSpeed = 1 / (fixedUpdateCount * Time.fixedDeltaTime);

			animatorHelper.SetAnimatorBool(JampUpAnimationKey, true, animationSpeed);
		}

        public override void Update()
        {
			if (fixedUpdateCount > 0)
            {
                transform.RotateAround(GetPlanetCenter(), Vector3.forward, -controller.GetDirection() * movementSpeed );
				
				// While heightFixedUpdateCount is positive, the fraction of the rise elapsed
				// drives SpringLerp. After it goes negative, its magnitude over the maximum drives
				// the drop from height back to 0.
				float height2 = heightFixedUpdateCount > 0 ? NGUIMath.SpringLerp(0, height, 6, (maxHeightFixedUpdateCount - heightFixedUpdateCount) / (float)maxHeightFixedUpdateCount)
					: NGUIMath.Lerp(height, 0, -heightFixedUpdateCount / (float)maxHeightFixedUpdateCount);

				controller.View.SetHeight(startHeight+ height2);
				fixedUpdateCount--;
			    heightFixedUpdateCount--;
				if (fixedUpdateCount == 0)
				{
					transform.RotateAround(GetPlanetCenter(),Vector3.forward, -controller.GetDirection() * restAngle);
					controller.View.SetHeight(startHeight);
				}
			}
			else
			{
				Stop();
			}
		}

        public override void ForceStop()
        {
            animatorHelper.SetAnimatorBool(JampUpAnimationKey, false);
        }

    }
}
