/*
 * Mechanic melee ground unit controller: two attack animations, unit id 19, a 2 s idle and a
 * rotating falling death with the unnumbered clip names. Its attack sound alternates between two
 * triggers by frame number.
 */
using System;
using ru.albevex.orbix.world.attack;
using ru.albevex.orbix.world.effects;
using UnityEngine;
using Object = UnityEngine.Object;

namespace ru.albevex.orbix.world.units
{
public class MechanicController : BaseGroundUnitController<TargetSelectorMeleeUnit, EnemiesTargetsForGroundUnits, statesControllers.MechanicStateController>
{
    public override int GetAttackAnimationCount()
    {
        return 2;
    }

    public override int GetUnitId()
    {
        return 19;
    }

    public override float GetIdleAnimationTime()
    {
        return 2.000f;
    }

    public override bool IsFalingDeath()
    {
        return true;
    }

    public override bool IsRotateInFalingDeath()
    {
        return true;
    }

    public override string[] GetFalingDeathAnimClips()
    {
        return new[] { "falling_transition", "falling", "falling_end" };
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    public override void PlayAttackSound()
    {
        // Even frames play mechanic_attack and odd frames mechanic_attack2, so attacks in the same
        // frame share one sound.
        if (Time.frameCount % 2 == 0)
            SoundManager.PlayOnce(SoundTrigger.mechanic_attack, true);
        else
            SoundManager.PlayOnce(SoundTrigger.mechanic_attack2, true);
    }

}
}
