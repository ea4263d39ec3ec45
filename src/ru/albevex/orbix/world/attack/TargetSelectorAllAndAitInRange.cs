/*
 * Adds a height test for air units to the base filter. When the controller reports that a target
 * is outside its max attack range, an air unit is still rejected if its height above its layer's
 * surface exceeds that range. Other targets that pass the base filter are kept.
 */
using ru.albevex.orbix.world.units;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.model.sectors;
using UnityEngine;

namespace ru.albevex.orbix.world.attack
{
    public class TargetSelectorAllAndAitInRange : TargetSelectorDistance
    {
        public TargetSelectorAllAndAitInRange() : base()
        {
        }

        protected override bool Filter(ref ITargetBase target, ref IPlanetSector currentSector)
        {
            var rez = base.Filter(ref target, ref currentSector);
            if(rez == false) return false;
            var isMinAttackDistance = controller.CheckMaxAttackRangDistance(target);
            if(isMinAttackDistance == false) {
                IUnitController it = target as IUnitController;
                if(it != null && it.IsAirUnit()) {
                    // This is the height minus the sector or island radius, chosen by the unit's
                    // sector layer. Example: height 130 with radius 100 leaves 30; with a max
                    // range of 25 the unit is rejected.
                    float dist = it.GetTargetBase().GetSector().GetSectorLayerType() == SectorLayerType.Sector ? it.Height - Planet.GetSectorsRadius() : it.Height - Planet.GetIslandsRadius();
                    if(dist > controller.GetMaxAttackRange()) {
                        return false;
                    }
                }
            }
            return true;
        }
    }
}
