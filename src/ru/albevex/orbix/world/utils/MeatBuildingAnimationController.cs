/*
 * Registers the work state and three idle variants. WorkRoamingState, the inherited start state,
 * is included, and idles go back to it.
 */
using UnityEngine;
using ru.albevex.orbix.world.units;

namespace ru.albevex.orbix.world.utils
{
    public class MeatBuildingAnimationController : ResourceBuildingAnimationController
    {
        protected override void InitStates()
        {
            stateController.AddState(new WorkRoamingState());
            stateController.AddState(new ResouceBuildingIdle1State());
            stateController.AddState(new ResouceBuildingIdle2State());
            stateController.AddState(new ResouceBuildingIdle3State());
        }

    }
}
