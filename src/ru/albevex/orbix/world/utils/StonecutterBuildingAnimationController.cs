/*
 * Registers the work state and three idle variants. WorkRoamingState, which the base plays first,
 * is included, and every idle returns to it.
 */
using UnityEngine;
using ru.albevex.orbix.world.units;

namespace ru.albevex.orbix.world.utils
{
    public class StonecutterBuildingAnimationController : ResourceBuildingAnimationController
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
