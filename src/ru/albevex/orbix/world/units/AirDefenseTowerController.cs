/*
 * Air-defense building controller that takes targets from the air-target provider and plays the
 * air-defense shot sound. Its CheckAttackDistance adds a radial test on top of the base range
 * check. Ground targets must lie farther from the planet center than a reference distance, and
 * flying targets always pass that part. Targets marked unavailable for attack are rejected before
 * any distance is measured.
 */
using ru.albevex.orbix.world.attack;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.units.statesControllers;
using UnityEngine;

namespace ru.albevex.orbix.world.units
{
    public class AirDefenseTowerController : BaseDefenseBuildingController<TargetSelectorRangeForBuildings, PlayersTargetsAirProvider, AirDefenseStateController>
    {
        public override int GetAttackAnimationCount()
        {
            return 0;
        }

        protected override int GetDefenseBuildingId()
        {
            return 3;
        }

        public override void PlayAttackSound()
        {
            SoundManager.PlayOnce(SoundTrigger.AirDefense_Shot, true);
        }

        public override bool CheckAttackDistance()
        {
            bool isTargetMoreMaxDistance = false;
            if (CurrentTarget != null)
            {
                var targetController = (CurrentTarget as IUnitController);
                bool isFly = targetController.IsAirUnit();
                // An unavailable target fails at once, before either distance test runs.
                if (CurrentTarget.IsUnvailableForAttack)
                {
                    return false;
                }

                if (!isFly)
                {
                    // Radial distance of the target's vulnerability center from the planet center.
                    var distance = Vector2.Distance(GetPlanetCenter(), CurrentTarget.VulnerabilityCenter);
                    // If the target shares this building's layer, or this building sits on the
                    // Sector layer, the reference is the building's own distance from the center.
                    // The target must then be farther out than the tower.
                    if (GetTargetBase().GetLayer() == CurrentTarget.GetLayer() || GetTargetBase().GetLayer() == SectorLayerType.Sector)
                    {
                        var setDistance = Vector2.Distance(GetPlanetCenter(), GetTargetBase().GraphicPosition);
                        isTargetMoreMaxDistance = distance > setDistance;
                    }
                    else
                    {
                        // Otherwise the target must lie beyond the sectors radius plus 150. For
                        // example, with a radius of 1000, a target at 1100 fails and one at 1200
                        // passes.
                        isTargetMoreMaxDistance = distance > UserPlanet.GetSectorsRadius() + 150f;
                    }
                }
                else
                {
                    // Flying targets skip the radial test entirely.
                    isTargetMoreMaxDistance = true;
                }
            } 

            // Both the base range check and the radial test must hold. With no current target the
            // result is false.
            return CurrentTarget != null && CheckAttackDistance(CurrentTarget, CurrentTarget.VulnerabilityCenter, GetTargetBase().GraphicPosition, 0.1f) && isTargetMoreMaxDistance;
        }
    }
}
