/*
 * Ninja melee ground unit controller: three attack animations, unit id 2, a 1.833 s idle and a
 * rotating falling death at a tenth of the falling speed. Its death clips share transition and
 * fall and randomly end in one of two clips.
 */
using Assets.Common.Extensions;
using ru.albevex.orbix.world.attack;
using UnityEngine;

namespace ru.albevex.orbix.world.units
{
public class NinjaController : BaseGroundUnitController<TargetSelectorMeleeUnit, EnemiesTargetsForGroundUnits, statesControllers.BaseGroundUnitStateController>
{
    public override int GetAttackAnimationCount()
    {
        return 3;
    }

    public override int GetUnitId()
    {
        return 2;
    }


    public override float GetIdleAnimationTime()
    {
        return 1.833f;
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
        return GetUnitData().FallingSpeed/10;
    }

    public override string[] GetFalingDeathAnimClips()
    {
        var rnd = AttackManager.AttackRandom.Range(-10, 10);
        // A positive roll ends with falling_end0, otherwise falling_end1.
        if (rnd > 0)
            return new[] { "falling_transition0", "falling0", "falling_end0" };
        return new [] { "falling_transition0", "falling0", "falling_end1" };
    }
}
}
