/*
 * Troll melee ground unit controller: one attack animation, unit id 15, a 2 s idle, a rotating
 * falling death with unnumbered clips, and its own sounds; the die sound is the troll_death
 * trigger's name.
 */
using Assets.Common.Extensions;
using ru.albevex.orbix.world.attack;
using UnityEngine;

namespace ru.albevex.orbix.world.units
{

public class TrollController : BaseGroundUnitController<TargetSelectorMeleeUnit, EnemiesTargetsForGroundUnits, statesControllers.BaseGroundUnitStateController>
{
    public override int GetAttackAnimationCount()
    {
        return 1;
    }

    public override int GetUnitId()
    {
        return 15;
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
        // Even frames play troll_attack and odd frames troll_attack2, so two attacks in one frame
        // sound the same.
        if (Time.frameCount % 2 == 0)
            SoundManager.PlayOnce(SoundTrigger.troll_attack, true);
        else
            SoundManager.PlayOnce(SoundTrigger.troll_attack2, true);
    }

    protected override string GetDieSound()
    {
        return SoundTrigger.troll_death.ToString();
    }

}
}
