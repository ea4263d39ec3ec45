/*
 * Moves a unit between the planet surface and an island layer at its current planet angle,
 * changing its position and its display height over a fixed number of update ticks. Start picks
 * the target point from the sector layer type. It derives the tick count from the radial distance
 * and a step of 15, and sets the jump animation speed so the clip spans those ticks. Each Update
 * call advances one tick. Once no ticks remain, the next call stops the state. ForceStop clears
 * the animation flag and records whether the unit ended on an island.
 */
using ru.albevex.orbix.world.common;
using UnityEngine;
namespace ru.albevex.orbix.world.units
{
    public class JampState : BaseUnitState, IJampState, IUnitState
    {
        public JampState()
            : base()
        {
        }

        private float startHeight = 0;
        private float targetHeight = 0;
        private float startUnitHeight = 0;
        private float endUnitHeight = 0;
        private float stepY = 0;
        private float speedY = 0;
        private int fixedUpdateCountForHeight = 0;
        private float _arrowInitialSpeedInPixelsPerSecond = 750;
        private Vector3 targetPoint;
        private Vector3 startPoint;

        private float countFrame = 0;
        private float maxFrame = 0;

        protected string JampUpAnimationKey = "jampUp";

        public override void Start()
        {
            bool isInSector = controller.GetTargetBase().GetSector().GetSectorLayerType() == SectorLayerType.Sector;
            bool isFreePlace = !UserPlanet.IsAbsentIslandUnderTheUnit(controller.GetPosition());
            // When the unit starts on the Sector layer, the jump goes ahead only if an island is
            // present at its position; otherwise the state ends at once.
            if (isInSector && !isFreePlace)
            {
                Stop();
                return;
            }
            var layerType = controller.GetTargetBase().GetSector().GetSectorLayerType();
            if (layerType == SectorLayerType.Island)
            {
                // From the Island layer the target is the non-island point at the same angle;
                // elsewhere the flag follows whether an island exists there.
                targetPoint = UserPlanet.GetPointByAngle(UserPlanet.GetAngleByCoords(controller.GetPosition()), false);
            }
            else
            {
                var isNotIsland = UserPlanet.IsAbsentIslandUnderTheUnit(controller.GetPosition());
                targetPoint = UserPlanet.GetPointByAngle(UserPlanet.GetAngleByCoords(controller.GetPosition()), !isNotIsland);
            }
            startPoint = controller.GetRootGameObject().transform.position;

            startUnitHeight = unitController.Height;
            if (layerType == SectorLayerType.Sector)
            {
                // The height scale halves when leaving the Sector layer and doubles otherwise: a
                // starting Height of 2 ends at 1 from Sector and at 4 from other layers.
                endUnitHeight = startUnitHeight * 0.5f;
            }
            else
            {
                endUnitHeight = startUnitHeight * 2f;
            }

            targetHeight = Vector2.Distance(targetPoint, GetPlanetCenter());
            startHeight = Vector2.Distance(startPoint, GetPlanetCenter());
            speedY = 15;
            stepY = Mathf.Sign(targetHeight - startHeight) * speedY;
            // Ticks are the radial gap divided by the step, truncated: radii 300 and 390 give 90 /
            // 15 = 6 ticks, and a gap of 100 also gives 6.
            fixedUpdateCountForHeight = (int)Mathf.Abs((targetHeight - startHeight) / stepY);
            maxFrame = fixedUpdateCountForHeight;
            countFrame = 0;
            unitController.TestPoint = targetPoint;
            // The speed makes a 1-second clip last the jump's duration: 6 ticks at a
            // fixedDeltaTime of 0.02 s take 0.12 s, giving a speed of about 8.33.
            float animationSpeed = 1f / (fixedUpdateCountForHeight * Time.fixedDeltaTime);
            animatorHelper.SetAnimatorBool(JampUpAnimationKey, true, animationSpeed);
        }

        public override void Update()
        {
            // Stays true only when no ticks were left on entry, so Stop runs on the call after the
            // last tick, not on it.
            bool wasStopCall = true;
            if (this.fixedUpdateCountForHeight > 0)
            {
                wasStopCall = false;
                this.fixedUpdateCountForHeight--;
                countFrame++;

                // The NGUI spring easing does not land exactly on the target, so the final tick
                // snaps the position below.
                controller.GetRootGameObject().transform.position = NGUIMath.SpringLerp(startPoint, targetPoint, 6f, countFrame/maxFrame);
                if (fixedUpdateCountForHeight == 0)
                {
                    controller.GetRootGameObject().transform.position = targetPoint;
                }
                // The height follows radial progress of the eased position rather than the tick
                // fraction, so the size change tracks the movement.
                float t = Mathf.InverseLerp(startHeight, targetHeight, Vector2.Distance(controller.GetRootGameObject().transform.position, GetPlanetCenter()));
                var unitHeight = Mathf.Lerp(startUnitHeight, endUnitHeight, t);
                unitController.Height = unitHeight;
                controller.View.SetHeight(unitHeight);
                if (fixedUpdateCountForHeight == 0)
                {
                    unitController.Height = endUnitHeight;
                    controller.View.SetHeight(endUnitHeight);
                }
            }
            if (wasStopCall)
            {
                Stop();
            }
        }

        public override void ForceStop()
        {
            // The cast assumes a ground unit controller.
            animatorHelper.SetAnimatorBool(JampUpAnimationKey, false, 1f);
            (unitController as IGroundUnitController).IsOnIsland = UserPlanet.IsPositionOnIsland(unitController.GetPosition());
        }
    }
}
