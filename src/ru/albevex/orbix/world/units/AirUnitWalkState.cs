/*
 * Walk state for flying units. Start works out an attack point where the unit's orbit crosses a
 * circle of attack range around the target. It turns the angular and height distances to that
 * point into counts of fixed steps plus remainders. Each Update then rotates the unit around the
 * planet and changes its height by one step until both counts are used up, and then it stops.
 * While chasing a moving unit headed the other way, it also stops once the two start drifting
 * apart.
 */
using Assets.Common.Extensions;
using ru.albevex.orbix.settings;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.utils;
using System;
using UnityEngine;


namespace ru.albevex.orbix.world.units
{
    public class AirUnitWalkState : BaseUnitWalkState, IAirUnitWalkState
    {
        /// <summary>
        /// Sine and cosine of angelMove, computed once in Start so each Update step rotates the
        /// position without trigonometry.
        /// </summary>
        private float sinA;
        private float cosA;
        private float angelMove;
        protected float heightAboveTarget;
        protected float baseHeight;
        protected IAirUnitController airUnitController;
        /// <summary>
        /// -1 means no distance has been measured yet in this run, so the first comparison in
        /// Update cannot stop the unit.
        /// </summary>
        private float lastNormolizeDist = -1;

        #region Initialize region

        public override void Initialize(IBattleController battleController)
        {
            // Cast before base.Initialize, because the base calls the GetSpeedY override below,
            // which reads airUnitController.
            airUnitController = battleController as IAirUnitController;

            // Sets currentUnitNumber, which InitUnitOrder needs, so InitUnitOrder must run after
            // this call.
            base.Initialize(battleController);
            baseHeight = Settings.UNIT_SPAWN_HEIGHT;

            InitUnitOrder();
            target = controller.CurrentTarget;
        }

        protected virtual void InitHeightAboveTarget()
        {
            // Spreads units between 75% and 95% of attack range by their number: unit 22 gives 22
            // % 15 = 7, 7 / 14 = 0.5, so 0.85 of range; unit 14 gives 0.95.
            heightAboveTarget = controller.GetAttackRange(null)
                                    * 
                                    Mathf.Lerp(0.75f, 0.95f, currentUnitNumber % 15 / (float)(MaxRowCount - 1));
            // A moving target gets a lower height (80%), and an Island-layer target gets none, so
            // the unit flies at the target's own distance from the centre.
            heightAboveTarget *= target.IsDynamic ? 0.8f : 1;

            if (target != null && target.GetLayer() == SectorLayerType.Island)
            {
                heightAboveTarget *= 0;
            }
        }

        protected void InitUnitOrder()
        {
            SpriteRenderer[] sprites = controller.GetRootGameObject().GetComponentsInChildren<SpriteRenderer>();
            foreach (var sprite in sprites)
            {
                // Adds 100 per unit number to every sprite's order, so later units draw over
                // earlier ones; unit 3 adds 300.
                sprite.sortingOrder += 100 * currentUnitNumber;
            }
        }

        /// <summary>
        /// Flying units take vertical speed from FallingSpeed in their unit data, not from the base
        /// arc-length formula.
        /// </summary>
        protected override void GetSpeedY()
        {
            speedY = airUnitController.GetUnitData().FallingSpeed;
        }

        #endregion

        private Vector2 GetGraphicPosition()
        {
            return controller.GetTargetBase().GraphicPosition;
        }

        private float GetRootScale()
        {
            return controller.GetRootGameObject().transform.localScale.x;
        }

        #region Update region

        public override void Start()
        {
            base.Start();
            // Reset so a distance measured during an earlier run cannot trigger the passing check
            // in Update.
            lastNormolizeDist = -1;

            if (target != null)
            {
                if (target.IsUnvailableForAttack)
                {
                    Stop();
                    return;
                }

                //Расчитываем высоту юнита
                InitHeightAboveTarget();

                {
                    float targetRadius = target.VulnerabilityRadius;
                    float atackRange = controller.GetAttackRange(null);
                    // Reach needed from the target's centre: attack range plus the target's
                    // radius, cut to 80% for a moving target so the unit ends up safely inside
                    // range.
                    float r = atackRange + targetRadius;
                    r *= target.IsDynamic ? 0.8f : 1;

                    //Если юнит собирался бежать к едининому свойору, но попала под атаку и сравалился с другим юнится,
                    //Лучше будт остнаовиться, чем отчаянно биться в поисках выгодной позиции
                    if (controller.CheckAttackDistance(target))
                    {
                        Stop();
                        return;
                    }

                    bool hasSolution;
                    Vector2? attackGraphicPos = null;
                    Vector2[] points = null;
                    var airc = target as IAirUnitController;
                    // The target is an air unit that is not attacking some other unit. The orbit
                    // is then fixed at ISLAND_RADIUS, and the target is projected onto that circle
                    // before the two circles are intersected.
                    if (target is IAirUnitController && !(airc.IsInState<IAttackState>() && airc.CurrentTarget != controller))
                    {
                        TargetHeight = Settings.ISLAND_RADIUS;
                        Vector2 targetPosition = target.GraphicPosition.normalized * TargetHeight;
                        points = BattleHelper.GetPointOfCirclesIntesection(0, 0,
                            TargetHeight, targetPosition.x, targetPosition.y, r, out hasSolution);
                    }
                    else
                    {
                        // Otherwise the unit's orbit is the target's distance from the planet
                        // centre plus the chosen height above it.
                        TargetHeight = Vector2.Distance(target.GraphicPosition, Profiles.CurrentPlanet.GetCenter()) + heightAboveTarget;
                        points = BattleHelper.GetPointOfCirclesIntesection(0, 0,
                            TargetHeight, target.GraphicPosition.x, target.GraphicPosition.y, r, out hasSolution);
                    }

                    // Only logged; the code goes on with whatever points the helper returned.
                    if (!hasSolution)
                    {
                        Debug.LogError("Air unit higher than range");
                    }

                    if (points.Length == 2) // определяем как идти
                    {
                        // dir1 and dir2 are signed angular differences from the unit to each
                        // intersection point.
                        float dir1 = Mathf.DeltaAngle(
                            Profiles.CurrentPlanet.GetAngleByCoords(GetGraphicPosition()),
                            Profiles.CurrentPlanet.GetAngleByCoords(points[0])
                            );
                        float dir2 = Mathf.DeltaAngle(
                            Profiles.CurrentPlanet.GetAngleByCoords(GetGraphicPosition()),
                            Profiles.CurrentPlanet.GetAngleByCoords(points[1])
                            );
                        // Opposite signs mean the unit already lies between the two points, and
                        // |dir1| < 90 keeps out points on the far side of the planet. For example,
                        // dir1 = -10 and dir2 = 15 give -150, so the unit only needs to adjust
                        // where it is.
                        if (dir1 * dir2 < 0 && Mathf.Abs(dir1) < 90)
                        {
                            if (target.IsDynamic)
                            {
                                // For a moving target, keep the unit's current angle and change
                                // only its height, to the target's distance from the centre.
                                var pos = GetGraphicPosition();
                                attackGraphicPos = pos.normalized * Vector2.Distance(
                                    Profiles.CurrentPlanet.GetCenter(), target.GraphicPosition);
                            }
                            else
                            {
                                // For a static target, the point comes from the helper, given the
                                // unit's position, its graphic position, the planet centre, the
                                // target and the reach r.
                                attackGraphicPos = BattleHelper.GetPointOfLineAndCircleIntersection(controller.GetPosition(),
                                    GetGraphicPosition(), Profiles.CurrentPlanet.GetCenter(),
                                    target.GraphicPosition,
                                    r);
                            }
                        }
                    }

                    if (attackGraphicPos == null) // определяем как идти
                    {
                        // Not between the points: ChoosePoint picks one of the two, or the single
                        // intersection point is used.
                        if (points.Length == 2)
                        {
                            attackGraphicPos = BattleHelper.ChoosePoint(controller.GetPosition(),
                                points[0], points[1], true);
                        }
                        else
                        {
                            attackGraphicPos = points[0];
                        }
                    }

                    unitController.TestPoint = attackGraphicPos.HasValue ? (Vector3)attackGraphicPos.Value : Vector3.zero;

                    // Absolute angular distance from the unit to the attack point, in the same
                    // degree units as movementSpeed.
                    float rotAngle = Mathf.Abs(Mathf.DeltaAngle(
                        Profiles.CurrentPlanet.GetAngleByCoords(attackGraphicPos.Value),
                        Profiles.CurrentPlanet.GetAngleByCoords(GetGraphicPosition())));

                    // Whole steps of movementSpeed; the fraction goes to restAngle. For rotAngle
                    // 10.5 and speed 2, that is 5 steps with 0.5 left over. Never fewer than one
                    // step.
                    fixedUpdateCount = Mathf.FloorToInt(Mathf.Abs(rotAngle / movementSpeed));
                    if (fixedUpdateCount < 1)
                    {
                        fixedUpdateCount = 1;
                    }

                    // высота
                    TargetHeight = Vector2.Distance(attackGraphicPos.Value, GetPlanetCenter());

                    // Signed height change per step, pointing toward TargetHeight.
                    stepY = Mathf.Sign(TargetHeight - airUnitController.Height) * movementSpeed * speedY;
                    // Same split for height. A difference of -7 with stepY -2 gives 3 steps, and
                    // the next lines leave restHeight -1.
                    fixedUpdateCountForHeight = Mathf.FloorToInt(Mathf.Abs((TargetHeight - airUnitController.Height) / stepY));
                    if (fixedUpdateCountForHeight < 1)
                    {
                        fixedUpdateCountForHeight = 1;
                    }

                    restAngle = Mathf.Abs(rotAngle % movementSpeed);

                    // Sign of stepY times the size of the remainder, so the final correction moves
                    // the same way as the steps.
                    restHeight = Mathf.Sign(stepY) * Mathf.Abs((TargetHeight - airUnitController.Height) % stepY);
                }
            }
            // Per-step turn in radians, negated by facing direction; it is computed even when
            // there is no target.
            angelMove = -controller.GetDirection() * movementSpeed * Mathf.Deg2Rad;
            sinA = Mathf.Sin(angelMove);
            cosA = Mathf.Cos(angelMove);

        }

        public override void Update()
        {
            base.Update();

            // Stays true only if neither the rotation nor the height count has steps left, which
            // ends the walk below.
            bool hasFinished = true;

            if (!CheckWalkCondition())
            {
                return;
            }

            if (fixedUpdateCount > 0)
            {
                hasFinished = false;

                Vector3 cPos = transform.position;
                Vector2 center = GetPlanetCenter();

                // Applies the cached rotation to the position and adds the planet centre. The
                // sprite's z rotation gets the same per-step angle, so its orientation to the
                // planet is kept.
                transform.position = new Vector2(cPos.x * cosA - cPos.y * sinA + center.x, cPos.x * sinA + cPos.y * cosA + center.y);
                transform.localRotation = Quaternion.Euler(
                    transform.localEulerAngles.x,
                    transform.localEulerAngles.y,
                    transform.localEulerAngles.z + -controller.GetDirection() * movementSpeed);

                fixedUpdateCount--;
                if (fixedUpdateCount == 0)
                {
                    // After the last whole step, turn the leftover angle around the planet centre.
                    transform.RotateAround(GetPlanetCenter(), Vector3.forward, -controller.GetDirection() * restAngle);
                }
            }

            if (fixedUpdateCountForHeight > 0)
            {
                hasFinished = false;
                float rootScale = GetRootScale();
                // The view is moved by the step divided by the root's x scale, while
                // airUnitController.Height keeps the unscaled total.
                controller.View.AddHeight(stepY / rootScale);
                airUnitController.Height += stepY;

                fixedUpdateCountForHeight--;
                if (fixedUpdateCountForHeight == 0)
                {
                    controller.View.AddHeight(restHeight / rootScale);
                    airUnitController.Height += restHeight;
                }
            }

            if (hasFinished)
            {
                Stop();
                return;
            }

            // Only for a moving unit target going the opposite way: both positions are projected
            // onto the SECTOR_RADIUS circle and compared between updates.
            if (target != null && !target.IsUnvailableForAttack && target.IsDynamic)
            {
                IUnitController controller2 = target as IUnitController;
                if (controller != null && !controller.GetTargetBase().IsUnvailableForAttack && controller2 != null)
                {
                    if (controller.GetDirection() != controller2.GetDirection())
                    {
                        Vector2 p1 = (target.GraphicPosition.normalized * (float)Settings.SECTOR_RADIUS);
                        Vector2 p2 = (GetGraphicPosition().normalized * (float)Settings.SECTOR_RADIUS);
                        float dist = (float)Math.Round(Vector2.Distance(p1, p2), 2);
                        // The rounded distance grew since the last update (for example 1.20 then
                        // 1.25), so the two have passed each other and the walk stops.
                        if (lastNormolizeDist != -1 && dist > lastNormolizeDist && dist != lastNormolizeDist)
                        {
                            Stop();
                        }
                        lastNormolizeDist = dist;
                    }
                }
            }
        }

        #endregion

    }
}
