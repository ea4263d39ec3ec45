/*
 * Roaming state that holds an animator bool, "idle" by default, for a random duration between
 * MinTime and MaxTime, then clears it and moves to another random state. Subclasses change the
 * bool or the duration range by overriding the three virtual methods.
 */
using UnityEngine;
using ru.albevex.orbix.world.utils;
using ru.albevex.orbix.world.managers;

public class IdleRoamingState: RoamingBaseState
{
    protected ICooldownItem currentCooldown;

    protected virtual float MinTime()
    {
        return 3;
    }

    protected virtual float MaxTime()
    {
        return 6;
    }
    
    protected virtual string GetAnimationKey()
    {
        return "idle";
    }

    public override void StartState()
    {
        stateController.animatorHelper.SetAnimatorBool(GetAnimationKey(), true);
        
        currentCooldown = stateController.CooldownManager.AddCooldown(Random.Range(MinTime(), MaxTime()), null, () =>
        {
            StopState();
        }, 0, 1);   
    }

    public override void StopState(bool goToNextState = true, bool isDestroyed = false)
    {
        // When the unit is being destroyed the animator bool is left alone; the cooldown is
        // cancelled either way, so a manual stop does not fire a second StopState later.
        if (!isDestroyed)
        {
            stateController.animatorHelper.SetAnimatorBool(GetAnimationKey(), false);
        }
        stateController.CooldownManager.RemoveCooldown(currentCooldown);
        if (goToNextState)
        {
            stateController.PlayRandomState();
        }
    }
}
