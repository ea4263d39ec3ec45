/*
 * Replaces distance selection with the target that has the lowest HPInPercent. Candidates skip
 * Filter, so every target the provider returns competes; ChooseTarget has already returned null
 * for an empty list.
 */
using System.Collections.Generic;
using ru.albevex.orbix.world.units;
using ru.albevex.orbix.world.model.sectors;
using UnityEngine;

namespace ru.albevex.orbix.world.attack
{
    public class TargetSelectorPatrolBuildings : TargetSelectorDistance
    {
        public ITargetBase PriorityTarget;

        public TargetSelectorPatrolBuildings() : base()
        {
        }

        protected override ITargetBase GetRez(List<ITargetBase> targets, IPlanetSector currentSector)
        {
            float minHp = float.MaxValue;
            ITargetBase targetChoose = null;
            for(int i = 0; i < targets.Count; ++i) {
                var target = targets[i];
                var hpPercent = target.HPInPercent;
                // The strict less-than keeps the earliest of equal values.
                if(hpPercent < minHp) {
                    targetChoose = target;
                    minHp = hpPercent;
                }
            }
            return targetChoose;
        }
    }
}
