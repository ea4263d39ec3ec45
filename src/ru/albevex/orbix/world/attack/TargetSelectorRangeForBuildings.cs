/*
 * Chooses attack targets for a defense building. It queries TargetManager for units and buildings
 * within a radius derived from the building's attack range, then checks each candidate against
 * side, the target provider, attack distance and blind spot. A candidate whose type is in the
 * priority list is returned at once; otherwise the nearest candidate wins, or the farthest when
 * SearchNearestTarget is false. Units are searched before buildings. FindTargets repeats the unit
 * search to collect several distinct units and falls back to one building through FindTarget when
 * no unit qualifies.
 */
using System.Collections.Generic;
using IoC;
using ru.albevex.orbix.attack;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.world.model.sectors;
using ru.albevex.orbix.world.units;
using UnityEngine;
using System;
using System.Linq;

namespace ru.albevex.orbix.world.attack
{
    public class TargetSelectorRangeForBuildings : ITargetSelector
    {

        [Inject]
        public IProfiles Profiles { protected get; set; }

        [Inject]
        public ISpawnUnitManager SpawnUnitManager { protected get; set; }

        [Inject]
        public ITargetManager TargetManager { protected get; set; }

        protected ITargetProvider targetProvider;

        /// <summary>
        /// Holds the list passed to SetTargetPriority as given, and membership is tested with
        /// Contains for every candidate.
        /// </summary>
        protected List<TargetTypeEnum> targetPriority = new List<TargetTypeEnum>();
        /// <summary>
        /// True selects the closest valid candidate; false selects the farthest.
        /// </summary>
        public bool SearchNearestTarget = true;

        protected IUserPlanet Planet
        {
            get
            {
                return Profiles.CurrentPlanet;
            }
        }

        public void SetTargetProvider(ITargetProvider provider)
        {
            targetProvider = provider;
        }

        public void SetTargetPriority(List<TargetTypeEnum> priority)
        {
            targetPriority = priority;
        }

        public virtual ITargetBase FindTarget(IBattleController controller, IPlanetSector currentSector, bool includeUnits = true,
            bool includeBuildings = true)
        {
            // Expects the controller to implement IDefenseBuildingController, since the range
            // bonus is read from the cast result without a null check.
            var defController = controller as IDefenseBuildingController;
            // Scales the attack range by one plus the bonus, then divides by the planet's sector
            // arc length at ground. Example: range 300, bonus 0.2 and arc length 60 give 300 * 1.2
            // / 60 = 6.
            var radInGround = controller.GetAttackRange() * (1 + defController.GetAttackRangeBonus()) / Profiles.CurrentPlanet.GetSectorArcLengthAtGround();
            if(includeUnits) {

                var units = TargetManager.GetUnits(controller.GetPosition(), radInGround, false, !controller.GetTargetBase().IsEnemy);
                float min = float.PositiveInfinity;
                float max = float.NegativeInfinity;
                ITargetBase nearestUnit = null;
                ITargetBase farUnit = null;
                for(int i = 0; i < units.Count; ++i) {
                    var target = units[i];
                    // Candidates on the controller's own side are skipped.
                    if(controller.GetTargetBase().IsEnemy == target.IsEnemy) continue;
                    if(targetProvider.CheckTarget(target) == false) continue;
                    if(controller.CheckAttackDistance(target) == false) continue;

                    // Only targets for which CheckBlindSpot returns false are considered.
                    if(controller.CheckBlindSpot(target) == false) {

                        // The first priority match in list order is returned regardless of
                        // distance.
                        if(targetPriority.Contains(target.TargetType)) {
                            return target;
                        }

                        // Vector2.Distance drops the z components of both positions, so distance
                        // is measured in the x-y plane.
                        var dist = Vector2.Distance(controller.GetPosition(), target.VulnerabilityCenter);
                        // Because min starts at positive infinity and max at negative infinity, a
                        // single candidate becomes both the nearest and the farthest.
                        if(dist < min) {
                            min = dist;
                            nearestUnit = target;
                        }

                        if(dist > max) {
                            max = dist;
                            farUnit = target;
                        }
                    }
                }

                // When no unit qualifies, execution falls through to buildings instead of
                // returning null.
                if(SearchNearestTarget) {
                    if(nearestUnit != null) {
                        return nearestUnit;
                    }
                } else {
                    if(farUnit != null) {
                        return farUnit;
                    }
                }
            }
            if(includeBuildings) {
                var buildings = TargetManager.GetBuildings(controller.GetPosition(), radInGround, !controller.GetTargetBase().IsEnemy);
                float min = float.PositiveInfinity;
                float max = float.NegativeInfinity;
                ITargetBase nearestBuilding = null;
                ITargetBase farBuilding = null;
                for(int i = 0; i < buildings.Count; ++i) {
                    var target = buildings[i];
                    if(controller.GetTargetBase().IsEnemy == target.IsEnemy) continue;
                    if(targetProvider.CheckTarget(target) == false) continue;

                    if(controller.CheckAttackDistance(target) == false) continue;

                    if(controller.CheckBlindSpot(target) == false) {

                        if(targetPriority.Contains(target.TargetType)) {
                            return target;
                        }

                        var dist = Vector2.Distance(controller.GetPosition(), target.VulnerabilityCenter);
                        if(dist < min) {
                            min = dist;
                            nearestBuilding = target;
                        }

                        if(dist > max) {
                            max = dist;
                            farBuilding = target;
                        }
                    }
                }

                // Unlike the unit branch, this returns even when no building qualifies, giving
                // null.
                if(SearchNearestTarget) {
                    return nearestBuilding;
                } else {
                    return farBuilding;
                }

            }

            // Reached only when both include flags are false.
            return null;
        }

        public List<ITargetBase> FindTargets(IBattleController controller, IPlanetSector currentSector, int countTargets)
        {
            var defController = controller as IDefenseBuildingController;
            var radInGround = controller.GetAttackRange() * (1 + defController.GetAttackRangeBonus()) / Profiles.CurrentPlanet.GetSectorArcLengthAtGround();
            // The unit list is fetched once, and picked units are removed from it so each pass
            // finds a different one.
            var units = TargetManager.GetUnits(controller.GetPosition(), radInGround, false, !controller.GetTargetBase().IsEnemy);
            var result = new List<ITargetBase>();
            // Each pass adds at most one unit. A countTargets of zero or less skips the loop and
            // goes straight to the building fallback. Example: countTargets 3 with two eligible
            // units yields those two, and the third pass adds nothing.
            for(int c = 0; c < countTargets; c++) {
                float min = float.PositiveInfinity;
                float max = float.NegativeInfinity;
                ITargetBase nearestUnit = null;
                ITargetBase farUnit = null;
                for(int i = 0; i < units.Count; ++i) {
                    var target = units[i];
                    if(controller.GetTargetBase().IsEnemy == target.IsEnemy) continue;
                    if(targetProvider.CheckTarget(target) == false) continue;
                    if(controller.CheckAttackDistance(target) == false) continue;

                    if(controller.CheckBlindSpot(target) == false) {

                        // A priority match only sets nearestUnit and stops the scan, so it decides
                        // the pick only when SearchNearestTarget is true. When it is false,
                        // farUnit reflects only the candidates scanned before the break.
                        if(targetPriority.Contains(target.TargetType)) {
                            nearestUnit = target;
                            break;
                        }

                        var dist = Vector2.Distance(controller.GetPosition(), target.VulnerabilityCenter);
                        if(dist < min) {
                            min = dist;
                            nearestUnit = target;
                        }

                        if(dist > max) {
                            max = dist;
                            farUnit = target;
                        }
                    }
                }

                if(SearchNearestTarget) {
                    if(nearestUnit != null) {
                        units.Remove(nearestUnit);
                        result.Add(nearestUnit);
                    }
                } else {
                    if(farUnit != null) {
                        units.Remove(farUnit);
                        result.Add(farUnit);
                    }
                }
            }
            if(result.Count == 0) {
                // Passing includeUnits as false makes FindTarget search buildings only, so at most
                // one building is added.
                var building = FindTarget(controller, currentSector, false);
                if(building != null) result.Add(building);
            }
            return result;
        }

    }
}
