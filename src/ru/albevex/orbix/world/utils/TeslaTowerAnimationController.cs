/*
 * Animation controller for a tesla tower building. It adds a TeslaRoamingState only when a
 * TeslaTowerInformer child supplies a launch point, and starts that state after a random delay of
 * 1 to 6. From then on the state repeats itself; destroying the controller cancels the start delay
 * if it has not yet fired.
 */
using IoC;
using ru.albevex.orbix.world.managers;
using src.Interfaces;
using UnityEngine;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.world.model.buildings;
using ru.albevex.orbix.world.model.sectors;

namespace ru.albevex.orbix.world.utils
{
    public class TeslaTowerAnimationController : IdleBuildingAnimationController
    {
        private ICooldownItem currentCooldown;

        [Inject]
        public ICooldownManager CooldownManager { protected get; set; }

        protected override void InitStates()
        {
            var informer = GetComponentInChildren<TeslaTowerInformer>();
            if (informer != null)
            {
                var state = new TeslaRoamingState(informer.launchPoint);
                // Injection supplies the state's EffectFactory, which StartState needs.
                Container.Inject(state);
                stateController.AddState(state);
            }
        }

        protected override void PlayStartState()
        {
            currentCooldown = CooldownManager.AddCooldown(Random.Range(1f, 6f), null, () =>
            {
                stateController.PlayState<TeslaRoamingState>();
            }, 0, 1);
        }
        
        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Runs after the base cleanup; removing the pending delay keeps PlayState from being
            // called after the controller is destroyed.
            CooldownManager.RemoveCooldown(currentCooldown);
        }
    }
}
