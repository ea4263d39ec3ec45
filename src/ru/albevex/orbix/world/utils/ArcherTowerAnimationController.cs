/*
 * Registers an idle state and a walking state for an archer tower, and starts in the idle state
 * instead of the base WorkRoamingState.
 */
using UnityEngine;
using ru.albevex.orbix.world.units;

namespace ru.albevex.orbix.world.utils
{
    public class ArcherTowerAnimationController : IdleBuildingAnimationController
    {
        protected override void InitStates()
        {
            stateController.AddState(new ArcherTowerIdleState());
            stateController.AddState(new ArcherTowerWalkingState());
        }

        protected override void PlayStartState()
        {
            stateController.PlayState<ArcherTowerIdleState>();
        }
    }
}
