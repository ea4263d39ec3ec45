/*
 * Targets units and buildings standing on opposing islands near the controller. GetRez returns
 * null when the controller is closer to the world origin than the islands radius minus 100.
 * Otherwise it gathers the islands from GetNeighboringIslands with 2, plus currentSector's own
 * island, keeps those whose IsEnemy differs from the controller's, and picks the nearest target
 * whose sector index belongs to them. Filter is not applied, so priorities and the provider's
 * CheckTarget do not affect this choice.
 */
using System.Collections.Generic;
using ru.albevex.orbix.world.units;
using ru.albevex.orbix.world.model.sectors;
using UnityEngine;
using System.Linq;

namespace ru.albevex.orbix.world.attack
{
    public class TargetSelectorNeigbourIslands : TargetSelectorDistance
    {
        public TargetSelectorNeigbourIslands() : base()
        {
        }

        protected override ITargetBase GetRez(List<ITargetBase> targets, IPlanetSector currentSector)
        {
            var dict = Vector3.Distance(controller.GetPosition(), Vector3.zero);
            if(dict < Planet.GetIslandsRadius() - 100f) {
                return null;
            }
            var neigb = Profiles.CurrentPlanet.GetNeighboringIslands(currentSector.Index, 2).ToList();
            neigb = neigb.Where(x => x != null).ToList();
            var myIsl = Profiles.CurrentPlanet.GetIsland(currentSector.Index);
            // The own island is kept only if it belongs to the other side; a null here is dropped
            // by the next Where.
            myIsl = myIsl == null || ((IslandSector)myIsl).IsEnemy == controller.GetTargetBase().IsEnemy ? null : myIsl;
            neigb.Add(myIsl);
            neigb = neigb.Where(x => x != null && ((IslandSector)x).IsEnemy != controller.GetTargetBase().IsEnemy).ToList();
            float min = float.MaxValue;
            Vector3 towerPos = controller.GetPosition();
            ITargetBase targetChoose = null;
            for(int i = 0; i < targets.Count; ++i) {
                var target = targets[i];
                // Candidates are matched by sector index, not by object reference.
                if(neigb.Select(x => x.Index).Contains(target.GetSector().Index)) {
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
