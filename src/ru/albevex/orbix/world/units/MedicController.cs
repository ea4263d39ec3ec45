/*
 * Medic air unit controller using a medic-specific target selector and provider; it points at its
 * current target only when that target is below full health. Its falling death rotates, runs at
 * half falling speed with 60 extra height and picks one of two clip sets, and OnDieState is
 * overridden with an empty body.
 */
using Assets.Common.Extensions;
using ru.albevex.orbix.world.attack;
using ru.albevex.orbix.world.effects;
using ru.albevex.orbix.world.managers;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace ru.albevex.orbix.world.units
{
public class MedicController : BaseAirUnitController<MedicTargetSelector,  MedicTargetsProvider,statesControllers.MedicStateController>
{
    public override int GetAttackAnimationCount()
    {
        return 1;
    }

    public override int GetUnitId()
    {
        return 7;
    }

    protected override void PointTarget()
    {
        // An HPInPercent of 1 or more leaves the target without a pointer.
        if (CurrentTarget != null && CurrentTarget.HPInPercent < 1)
        {
            CurrentTarget.SetPointer();
        }

    }
    public override float GetIdleAnimationTime()
    {
        return 0.817f;
    }

    public override bool IsFalingDeath()
    {
        return true;
    }

    public override float GetFalingDeathSpeed()
    {
        return GetUnitData().FallingSpeed/2;
    }

    public override float GetFalingDeathHeightAdd()
    {
        return 60;
    }

    public override bool IsRotateInFalingDeath()
    {
        return true;
    }

    public override string[] GetFalingDeathAnimClips()
    {
        var rnd = AttackManager.AttackRandom.Range(-10, 10);
        // A positive roll picks the 0 clip set; zero or negative picks set 1.
        if (rnd > 0)
            return new[] { "falling_transition0", "falling0", "falling_end0" };
        return new [] { "falling_transition1", "falling1", "falling_end1" };
    }

    protected override void OnDieState()
    {
        
    }



    protected ICooldownItem waitCooldownItem;
    protected ICooldownItem idleCooldownItem;

}
}
