/*
 * Roaming state that plays the "jumpFun" animation once each time it is picked.
 */
using UnityEngine;
using ru.albevex.orbix.world.units;

public class BuilderJumpFunRoamingState : OncePlayAnimationRoamingState
{
    protected override string GetAnimationKey()
    {
        return "jumpFun";
    }

}
