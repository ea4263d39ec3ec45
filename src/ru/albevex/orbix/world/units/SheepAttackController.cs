/*
 * Sheep melee ground unit controller with its own state controller: one attack animation, a 2 s
 * idle and unit id 0, the id PikemanController also returns.
 */
using Assets.Common.Extensions;
using ru.albevex.orbix.world.attack;
using UnityEngine;

namespace ru.albevex.orbix.world.units
{
public class SheepAttackController : BaseGroundUnitController<TargetSelectorMeleeUnit, EnemiesTargetsForGroundUnits, statesControllers.SheepStateController>
{
    public override int GetAttackAnimationCount()
    {
        return 1;
    }

    public override int GetUnitId()
    {
        return 0;
    }

    public override float GetIdleAnimationTime()
    {
        return 2f;
    }
}
}
