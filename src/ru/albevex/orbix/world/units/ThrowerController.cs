/*
 * Thrower ground unit controller using distance targeting with the archer targets provider and
 * archer state controller; one attack animation, unit id 13, a 2 s idle and a rotating falling
 * death.
 */
using Assets.Common.Extensions;
using ru.albevex.orbix.world.attack;
using UnityEngine;

namespace ru.albevex.orbix.world.units
{
public class ThrowerController : BaseGroundUnitController<TargetSelectorDistance, ArcherTargetsProvider, statesControllers.ArcherStateController>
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

    public override bool IsInTheAir()
    {
        // In the air while falling, while magnet moving, or in any falling-and-attack state.
        return stateController.IsFallingState() || isMagnetMoving || stateController.IsInState<IFallingAndAttackState>();
    }

    public override bool IsAgritTargetAfterStartAttack()
    {
        return false;
    }

}
}
