/*
 * Mage air unit controller returning fixed values to its base: one attack animation, unit id 10, a
 * 1.083 s idle, and a rotating falling death at half the unit's falling speed, e.g. 20 gives 10.
 */
using Assets.Common.Extensions;

using Assets.Common;
using ru.albevex.orbix.world.attack;
using ru.albevex.orbix.world.effects;
using UnityEngine;

namespace ru.albevex.orbix.world.units
{

public class MageController : BaseAirUnitController<TargetSelectorDistance, EnemiesTargetsProvider, statesControllers.BaseAirUnitStateController>
{
    public override int GetAttackAnimationCount()
    {
        return 1;
    }

    public override int GetUnitId()
    {
        return 10;
    }

    public override float GetIdleAnimationTime()
    {
        return 1.083f;
    }

    public override bool IsFalingDeath()
    {
        return true;
    }
    public override bool IsRotateInFalingDeath()
    {
        return true;
    }
    public override float GetFalingDeathSpeed()
    {
        return GetUnitData().FallingSpeed/2;
    }
    
}
}
