/*
 * Registers RotateRoamingState and starts it after a random delay between 1 and 6 from
 * CooldownManager, which the base Start injects before Init calls PlayStartState.
 */
using UnityEngine;
using ru.albevex.orbix.world.units;
using IoC;
using ru.albevex.orbix.world.managers;

namespace ru.albevex.orbix.world.utils
{
    public class RotationBuildingAnimationController : IdleBuildingAnimationController
    {
        [Inject]
        public ICooldownManager CooldownManager { protected get; set; }

		override protected void InitStates()
        {
            stateController.AddState(new RotateRoamingState());
        }

        protected override void PlayStartState()
        {
            CooldownManager.AddCooldown(Random.Range(1f, 6f), null,
                        delegate() {
                            stateController.PlayState<RotateRoamingState>();
                        });
        }
    }
}
