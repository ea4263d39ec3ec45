/*
 * Run variant of CitizenMoveState with the "run" animation. It copies its facing from another move
 * state and, on reaching the target sector, destroys the unit's whole body object instead of
 * stopping.
 */
using UnityEngine;
using ru.albevex.orbix.world.model.buildings;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.world.units;
using ru.albevex.orbix.world.model.sectors;
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.industry;
using IoC;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.settings;

public class CitizenRunState : CitizenMoveState
{
    protected const string RunAnimationKey = "run";

    public void SetDirection(UnitMoveState moveState)
    {
        direction = moveState.GetDirection();
        // A direction of -1 maps to a y rotation of 0 and any other value maps to 180; for
        // example, direction 1 gives 180.
        yRotation = direction == -1 ? 0 : 180;
    }

    protected override string GetAnimationKey()
    {
        return RunAnimationKey;
    }

    protected override void OnTargetSectorReached()
    {
        Destroy(rigidbodyGO.gameObject);
    }
}
