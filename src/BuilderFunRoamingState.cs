/*
 * Roaming state that plays the "fun" animation once each time it is picked.
 */
using UnityEngine;
using ru.albevex.orbix.world.units;

public class BuilderFunRoamingState : OncePlayAnimationRoamingState
{
    protected override string GetAnimationKey()
    {
        return "fun";
    }

}
