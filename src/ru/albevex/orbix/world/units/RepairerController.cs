/*
 * Repairer ground unit controller that picks buildings through its repairer selector and provider;
 * one attack animation, a 2 s idle and unit id 13, which ThrowerController also returns.
 */
using ru.albevex.orbix.world.attack;
using ru.albevex.orbix.world.effects;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace ru.albevex.orbix.world.units
{
public class RepairerController : BaseGroundUnitController<TargetSelectorRepairer,RepairerBuildingsProvider, statesControllers.RepairerStateController>
{

    public override int GetAttackAnimationCount()
    {
        return 1;
    }

    public override int GetUnitId()
    {
        return 13;
    }

    public override float GetIdleAnimationTime()
    {
        return 2f;
    }

}
}
