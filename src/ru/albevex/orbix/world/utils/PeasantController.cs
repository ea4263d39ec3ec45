/*
 * Turns the generic citizen into a peasant. Start gives the walk state speed 3 and the run state
 * speed 15. After late initialisation it starts roaming, unless a run-away is pending.
 * IsSectorAvailableForFade looks at the building in the sector under the peasant's rigidbody and
 * reports whether the peasant may fade out there.
 */
using Assets.Common.Extensions;
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.world.model.sectors;
using ru.albevex.orbix.world.model.buildings;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.world.units;
using UnityEngine;
using IoC;
using ru.albevex.orbix.world.managers;

namespace ru.albevex.orbix.world.utils
{
    public class PeasantController : CitizenController
    {
        protected override void Start()
        {
            base.Start();
            // Both calls come after base.Start, so the walk and run states these fields refer to
            // are used only once the base has run.
            moveState.SetUnitData(new UnitData { MovementSpeed = 3 });
            runState.SetUnitData(new UnitData { MovementSpeed = 15 });
        }

        protected override void LateInit()
        {
            base.LateInit();
            // Если крестьянин не должен получить сразу после спавна RunAway
            if (!prepareToRun)
            {
                StartRoaming();
            }
        }

        public void StartRoaming()
        {
            roamingState.StartAction();
            // roamingState is started before it becomes currentState, so currentState only ever
            // names a state that has been started.
            currentState = roamingState;
        }

        public bool IsSectorAvailableForFade()
        {
            // The sector is taken from the rigidbody's position, not from this transform's
            // position.
            IPlanetSector sectorByWorldPosition = Profiles.CurrentPlanet.GetSectorByWorldPosition(rigidbodyGO.transform.position);
            IBuilding building = sectorByWorldPosition.GetBuilding();
            if (building == null)
            {
                // A sector without a building object is treated as unsuitable.
                return false;
            }
            // Фейдим только если стоим на улице и на, не занятой зданием, земле
            return building.GetBuildingType().DetailCategory == DetailBuildingCategory.BlankSector || building.GetBuildingType().DetailCategory == DetailBuildingCategory.Storage;
        }
    }

}
