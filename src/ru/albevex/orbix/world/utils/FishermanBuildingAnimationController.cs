/*
 * Registers the work state and two idle variants. The inherited start state, WorkRoamingState, is
 * among them.
 */
using ru.albevex.orbix.world.units;

namespace ru.albevex.orbix.world.utils
{
    public class FishermanBuildingAnimationController : ResourceBuildingAnimationController
    {
        protected override void InitStates()
        {
            stateController.AddState(new WorkRoamingState());
            stateController.AddState(new ResouceBuildingIdle1State());
            stateController.AddState(new ResouceBuildingIdle2State());
        }
    }
}
