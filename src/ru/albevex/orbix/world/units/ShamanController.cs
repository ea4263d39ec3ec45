/*
 * Shaman melee ground unit controller: one attack animation, unit id 18, a 2 s idle, a rotating
 * falling death with unnumbered clips, and its own sounds. The die sound is the shaman_death
 * trigger's name as a string.
 */
using Assets.Common.Extensions;
using ru.albevex.orbix.world.attack;
using UnityEngine;

namespace ru.albevex.orbix.world.units
{

public class ShamanController : BaseGroundUnitController<TargetSelectorMeleeUnit, EnemiesTargetsForGroundUnits, statesControllers.ShamanStateController>
{
    public override int GetAttackAnimationCount()
    {
        return 1;
    }

    public override int GetUnitId()
    {
        return 18;
    }

    public override float GetIdleAnimationTime()
    {
        return 2f;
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

    public override void PlayAttackSound()
    {
        // Even frames play shaman_attack and odd frames shaman_attack2.
        if (Time.frameCount % 2 == 0)
            SoundManager.PlayOnce(SoundTrigger.shaman_attack, true);
        else
            SoundManager.PlayOnce(SoundTrigger.shaman_attack2, true);
    }

    protected override string GetDieSound()
    {
        return SoundTrigger.shaman_death.ToString();
    }

}
}
