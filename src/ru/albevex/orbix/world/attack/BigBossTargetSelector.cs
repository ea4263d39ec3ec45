/*
 * Chooses a target for a boss melee unit by how many Hunter units already attack it. Each target
 * that passes Filter gets a count from TargetManager.GetAttackers. Only unit attackers of type
 * Hunter on the boss's own layer are counted. Targets are then sorted by that count, highest
 * first, with ties broken by distance to the boss. The first one is returned, or null when no
 * target passes.
 */
using System.Xml.Serialization;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using ru.albevex.orbix.attack;
using ru.albevex.orbix.world.units;

namespace ru.albevex.orbix.world.attack
{
    public class BigBossTargetSelector : TargetSelectorMeleeUnit
    {
        public BigBossTargetSelector()
        {
        }

        protected override ITargetBase GetRez(List<ITargetBase> targets, ru.albevex.orbix.world.model.sectors.IPlanetSector currentSector)
        {
            // Targets must not repeat in the input, as Dictionary.Add throws on a duplicate key.
            Dictionary<ITargetBase, int> dict = new Dictionary<ITargetBase, int>();
            for (int i = 0; i < targets.Count; i++)
            {
                ITargetBase target = targets[i];
                if (this.Filter(ref target, ref currentSector))
                {
                    List<ITargetBase> list = TargetManager.GetAttackers(target);
                    dict.Add(target, list.Count(u => u is IUnitController && (u as IUnitController).GetUnitData().TypeID==UnitTypeEnum.Hunter && (u as IUnitController).GetTargetBase().GetLayer() == this.controller.GetTargetBase().GetLayer()));
                }
            }

            Vector3 point = this.controller.GetPosition();
            List<ITargetBase> results = new List<ITargetBase>(dict.Keys);

            results.Sort(delegate(ITargetBase a, ITargetBase b)
                         {
                             // Negating the comparison sorts counts in descending order. Example:
                             // A with 2 hunters at distance 5, B with 2 at distance 3 and C with 0
                             // at distance 1 yields B.
                             int i = -dict[a].CompareTo(dict[b]);
                             if (i != 0)
                             {
                                 return i;
                             }

                             float distanceA = Vector3.Distance(a.VulnerabilityCenter, point);
                             float distanceB = Vector3.Distance(b.VulnerabilityCenter, point);

                             return distanceA.CompareTo(distanceB);
                         });

            return results.Count > 0 ? results[0] : null;
        }
    }
}
