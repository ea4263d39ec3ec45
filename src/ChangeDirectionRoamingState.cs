/*
 * Momentary roaming state that flips the walk direction and at once hands control to another
 * random state. When stopped with goToNextState false it does nothing, since it holds no animation
 * or cooldown.
 */
using IoC;
using ru.albevex.orbix.world.units;
using UnityEngine;
using ru.albevex.orbix.world.utils;

public class ChangeDirectionRoamingState : RoamingBaseState
{
    private readonly IUnitMoveState moveState;

    public ChangeDirectionRoamingState(IUnitMoveState moveState)
    {
        this.moveState = moveState;
    }

    public override void StartState()
    {
        moveState.ChangeDirection();
        StopState();
    }

    public override void StopState(bool goToNextState = true, bool isDestroyed = false)
    {
        if (goToNextState)
        {
            stateController.PlayRandomState();
        }
    }
}
