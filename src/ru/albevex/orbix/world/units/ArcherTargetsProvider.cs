/*
 * Adds a range test for an archer: unless it is falling, a target passes only if a circle around
 * it meets the ring the archer stands on.
 */
using UnityEngine;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.world.utils;

namespace ru.albevex.orbix.world.units
{
    public class ArcherTargetsProvider : EnemiesTargetsProvider
    {
        public ArcherTargetsProvider()
        {
        }

        public override bool CheckTarget(ITargetBase target)
        {
            IUserPlanet userPlanet = this.Profiles.CurrentPlanet;
            bool result     = true;

            // While the archer is falling, result keeps its initial true, so only the base checks
            // apply.
            if (!this.currentUnit.IsInState<IArcherFallingState>() && !this.currentUnit.IsInState<FallingAndAttackState>())
            {
                // The target circle has a radius of attack range plus the target's vulnerability
                // radius, centred on the target's x and y. The ring radius is the sectors radius
                // on the Sector layer and the islands radius otherwise. Only the out flag of the
                // intersection helper is used.
                float minDistance = this.currentUnit.GetAttackRange(target) + target.VulnerabilityRadius;
                Vector2[] intersectionPoint = BattleHelper.GetPointOfCirclesIntesection(
                                                                                         0, 0, this.currentUnit.GetTargetBase().GetLayer() == SectorLayerType.Sector ? userPlanet.GetSectorsRadius() : userPlanet.GetIslandsRadius(),
                                                                                         target.VulnerabilityCenter.x, target.VulnerabilityCenter.y, minDistance, out result);
            }

            return base.CheckTarget(target) && result;
        }
    }
}
