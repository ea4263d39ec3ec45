/*
 * Idle roaming state that holds the "sleep" animator bool instead of "idle" for the inherited
 * random duration.
 */
using UnityEngine;
using ru.albevex.orbix.world.units;
using ru.albevex.orbix.world.managers;
using IoC;

public class BuilderSleepRoamingState : IdleRoamingState
{
    protected override string GetAnimationKey()
    {
        return "sleep";
    }
}
