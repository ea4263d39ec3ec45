/*
 * Walk roaming state that keeps the builder controller's isMoving flag true from start to stop,
 * which turns on BuilderRoamingState's sector availability check.
 */
using UnityEngine;
using ru.albevex.orbix.world.utils;
using ru.albevex.orbix.world.units;

public class BuilderWalkRoamingState : WalkRoamingState
{
    public BuilderWalkRoamingState(IUnitMoveState moveState):base(moveState)
    {
    }

    public override void StartState()
    {
        (stateController as BuilderRoamingStateController).isMoving = true;
        base.StartState();
    }

    public override void StopState(bool goToNextState = true, bool isDestroyed = false)
    {
        (stateController as BuilderRoamingStateController).isMoving = false;
        base.StopState(goToNextState, isDestroyed);
    }
}
