/*
 * Nearest-target selection that prefers air units. If any target passing Filter implements
 * IAirUnitController, only such targets compete on distance; otherwise all filtered targets do.
 */
using System.Collections.Generic;
using ru.albevex.orbix.world.units;
using ru.albevex.orbix.world.model.sectors;
using UnityEngine;

namespace ru.albevex.orbix.world.attack
{
    public class TargetSelectorDistanceAirPriority : TargetSelectorDistance
    {
        public TargetSelectorDistanceAirPriority() : base()
        {
        }

        protected override ITargetBase GetRez(List<ITargetBase> targets, IPlanetSector currentSector)
        {
            // The first pass only detects whether a valid air target exists, so Filter runs up to
            // twice per target.
            var itt = false;
            for(int i = 0; i < targets.Count; ++i) {
                var target = targets[i];
                if(Filter(ref target, ref currentSector) && target is IAirUnitController) {
                    itt = true;
                    break;
                }
            }

            float min = float.MaxValue;
            Vector3 towerPos = controller.GetPosition();
            ITargetBase targetChoose = null;
            for(int i = 0; i < targets.Count; ++i) {
                var target = targets[i];
                if(Filter(ref target, ref currentSector)) {
                    if(itt && !(target is IAirUnitController)) continue;
                    // Distances are compared unrounded here, unlike the base GetRez.
                    float dist = Vector3.Distance(target.VulnerabilityCenter, towerPos);
                    if(dist < min) {
                        targetChoose = target;
                        min = dist;
                    }
                }
            }
            return targetChoose;
        }
    }
}
