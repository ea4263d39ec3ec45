/*
 * Chooses the nearest ground target for a melee unit, restricted by surface layer. When the unit
 * stands on an island, it first tries island targets in its connected island group, then targets
 * on the Sector layer. A unit on the Sector layer only gets Sector-layer targets. The
 * targetOnIslandOnly flag, set before each GetRez call, switches Filter between these two rules.
 */
using System.Collections.Generic;
using ru.albevex.orbix.world.units;
using ru.albevex.orbix.world.model.sectors;
using UnityEngine;
using System.Linq;
using ru.albevex.orbix.world.common;

namespace ru.albevex.orbix.world.attack
{
    public class TargetSelectorMeleeUnit : TargetSelectorDistance
    {
        /// <summary>
        /// Read by Filter during GetRez, so it must be assigned before each GetRez call.
        /// </summary>
        protected bool targetOnIslandOnly;

        public TargetSelectorMeleeUnit() : base()
        {
        }

        protected override ITargetBase ChooseTarget(IPlanetSector currentSector)
        {
            var targets = targetProvider.GetTargets();
            if(targets.Count == 0) return null;

            havePriorities = isCachePriorities && targets.Any(t => targetPriorityMask[(int)t.TargetType]);

            var res = GtChooseTargetAttempt(targets, currentSector);
            if(havePriorities && res == null) {
                havePriorities = false;
                res = GtChooseTargetAttempt(targets, currentSector);
            }
            return res;
        }

        ITargetBase GtChooseTargetAttempt(List<ITargetBase> targets, IPlanetSector currentSector)
        {
            ITargetBase res = null;
            if(controller.GetTargetBase().GetLayer() == SectorLayerType.Island) {
                targetOnIslandOnly = true;
                res = GetRez(targets, currentSector);
                if(res != null) {
                    return res;
                }
            }
            targetOnIslandOnly = false;
            res = GetRez(targets, currentSector);
            // Both passes are retried without priorities, island pass first.
            if(havePriorities && res == null) {
                havePriorities = false;
                res = GtChooseTargetAttempt(targets, currentSector);
            }
            return res;
        }

        protected bool CheckIslandGroup(IPlanetSector currentIsland, IPlanetSector targetIsland)
        {
            // The same sector object counts as connected; otherwise the planet is asked to compare
            // the two indices.
            if(currentIsland == targetIsland) return true;
            return Planet.IsConnectedIslands(currentIsland.Index, targetIsland.Index);
        }

        protected override bool Filter(ref ITargetBase target, ref IPlanetSector currentSector)
        {
            // In both modes, targets not on the ground are rejected.
            if(targetOnIslandOnly) {
                return base.Filter(ref target, ref currentSector) &&
                    target.IsOnGround &&
                    target.GetLayer() == SectorLayerType.Island &&

                    CheckIslandGroup(currentSector, target.GetSector());

            } else {
                return base.Filter(ref target, ref currentSector) &&
                    target.IsOnGround &&
                    target.GetLayer() == SectorLayerType.Sector;
            }
        }
    }
}
