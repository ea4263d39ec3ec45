/*
 * Roaming controller with a walking flag that BuilderWalkRoamingState sets and BuilderRoamingState
 * reads.
 */
using ru.albevex.orbix.world.utils;
using ru.albevex.orbix.world.units;
using ru.albevex.orbix.world.common;

public class BuilderRoamingStateController : RoamingStateController
{
    public bool isMoving = false;
}
