/*
 * Registers only the mortar rotate state and plays it after a random delay between 0 and 1 from
 * CooldownManager, so each building starts at its own moment.
 */
using UnityEngine;
using ru.albevex.orbix.world.units;
using IoC;

namespace ru.albevex.orbix.world.utils
{
    public class MortarRotationBuildingAnimationController : RotationBuildingAnimationController
    {
        protected override void InitStates()
        {
            stateController.AddState(new MortarRotateRoamingState());
        }

        protected override void PlayStartState()
        {
            CooldownManager.AddCooldown(Random.Range(0f, 1f), null,
                        delegate() {
                            stateController.PlayState<MortarRotateRoamingState>();
                        });
        }
    }
}
