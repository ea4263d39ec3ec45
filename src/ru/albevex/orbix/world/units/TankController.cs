/*
 * Tank melee ground unit controller: one attack animation, unit id 9, a 0.333 s idle, and a
 * rotating falling death at half the falling speed, starting 60 higher and always using the
 * 0-numbered clips.
 */
using Assets.Common.Extensions;
using ru.albevex.orbix.world.attack;
using UnityEngine;

namespace ru.albevex.orbix.world.units
{
public class TankController : BaseGroundUnitController<TargetSelectorMeleeUnit, EnemiesTargetsForGroundUnits, statesControllers.BaseGroundUnitStateController>
{
    public override int GetAttackAnimationCount()
    {
        return 1;
    }

    public override int GetUnitId()
    {
        return 9;
    }

    public override float GetIdleAnimationTime()
    {
        return 0.333f;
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
        // E.g. a FallingSpeed of 40 gives 20.
        return GetUnitData().FallingSpeed/2;
    }

    public override float GetFalingDeathHeightAdd()
    {
        return 60;
    }

    public override string[] GetFalingDeathAnimClips()
    {
        return new[] { "falling_transition0", "falling0", "falling_end0" };
    }
}
}
