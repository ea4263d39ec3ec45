/*
 * Adds ground-unit behavior: spawning into a fall or straight into walking or idling, tracking
 * whether the unit stands on an island, and mirroring the view on the Z axis whenever the facing
 * flips. A unit counts as in the air while falling or while it is being moved by a magnet.
 * Reinitialize places the unit back on its ray from the planet center, resets the view transforms
 * and starts a fall. IsOnIsland decides both the sector and the layer the unit reports.
 */
using UnityEngine;
using System;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.units.statesControllers;
using ru.albevex.orbix.world.model.sectors;

namespace ru.albevex.orbix.world.units
{
    public interface IGroundUnitController : IUnitController
    {
        float Height { get; set; }
        bool IsOnIsland { get; set; }
    }

    public abstract class BaseGroundUnitController<T, T1, T2> : BaseUnitController<T, T1, T2>, IGroundUnitController where T : ru.albevex.orbix.world.attack.ITargetSelector
        where T1 : ITargetProvider
        where T2 : IStateController
    {

        public bool IsOnIsland { get; set; }

        /// <summary>
        /// Without a forced spawn the unit always starts falling. A forced spawn lets ForceSpawn
        /// decide.
        /// </summary>
        public override void Act(bool isForceSpawn, bool isOnGround)
        {
            base.Act(isForceSpawn, isOnGround);
            if (!isForceSpawn)
            {
                stateController.EnterState<IFallingState>();
            }
            else
            {
                ForceSpawn(isOnGround);
            }
        }

        /// <summary>
        /// Falls only when the unit is not on the ground and no island lies beneath it. Otherwise
        /// it records whether it is on an island and starts walking or idling.
        /// </summary>
        protected virtual void ForceSpawn(bool isOnGround)
        {
            if (!isOnGround && UserPlanet.IsAbsentIslandUnderTheUnit(GetPosition()))
            {
                stateController.EnterState<IFallingState>();
            }
            else
            {
                IsOnIsland = UserPlanet.IsPositionOnIsland(GetPosition());
                stateController.StartWalkOrIdle();
            }
        }

        public override bool IsInTheAir()
        {
            return stateController.IsFallingState() || isMagnetMoving;
        }

        protected bool isMagnetMoving = false;

        /// <summary>
        /// Puts the unit at its current distance from the center along its current ray. It clears
        /// the base and height transforms, turns the body to match its angle on the planet, and
        /// then falls.
        /// </summary>
        public override void Reinitialize()
        {
            base.Reinitialize();
            isMagnetMoving = false;
            Height = 0;
            var radius = UnityEngine.Vector2.Distance(UserPlanet.GetCenter(), transform.position);
            UnityEngine.Vector2 newPos = GetPlanetCenter() + (((UnityEngine.Vector2)transform.position - GetPlanetCenter()).normalized) * radius;
            transform.localPosition = newPos;
            View.TransformBase(UnityEngine.Vector3.zero, UnityEngine.Quaternion.identity);
            View.TransformHeight(UnityEngine.Vector3.zero, UnityEngine.Quaternion.identity);
            View.TransformBody(UnityEngine.Vector3.zero, UnityEngine.Quaternion.Euler(0, 0, UserPlanet.GetAngleByCoords(GetPosition())));
            stateController.EnterState<IFallingState>();
        }

        /// <summary>
        /// Island status comes from the graphic position before the physical position is synced to
        /// it.
        /// </summary>
        public override void StopMagnetMoving()
        {
            base.StopMagnetMoving();
            isMagnetMoving = false;
            IsOnIsland = UserPlanet.IsPositionOnIsland(GraphicPosition);
            SetPhysicalPositionByGraphicPosition();
            stateController.StartWalkOrIdle();
        }

        public override void StartMagnetMoving()
        {
            base.StartMagnetMoving();
            isMagnetMoving = true;
        }

        /// <summary>
        /// The island is used only while the unit is on one; otherwise the plain sector is returned
        /// even when an island exists above it.
        /// </summary>
        public override IPlanetSector GetSector()
        {
            PlanetSector sector = UserPlanet.GetSectorByWorldPosition(GetPosition());
            PlanetSector island = UserPlanet.GetIsland(sector.Index);
            return (IsOnIsland) ? ((island != null) ? island : (IPlanetSector)sector) : sector;
        }

        public override SectorLayerType GetLayer()
        {
            return IsOnIsland ? SectorLayerType.Island : SectorLayerType.Sector;
        }

        public override bool IsAirUnit()
        {
            return false;
        }

        public override void ChangeDirection()
        {
            base.ChangeDirection();
            View.InversionZ();
        }

        /// <summary>
        /// The Z inversion is undone only when the unit is facing 1, so the view matches the base
        /// reset to -1.
        /// </summary>
        public override void ResetRotation()
        {
            if (direction != -1)
                View.InversionZ();
            base.ResetRotation();
        }

        /// <summary>
        /// Explicit interface implementation that forwards to the inherited Height.
        /// </summary>
        float IGroundUnitController.Height
        {
            get
            {
                return Height;
            }
            set
            {
                Height = value;
            }
        }
    }
}
