/*
 * Tesla tower idle state. On start it plays a one-off electrical hit effect at the launch point,
 * waits a random 5 to 10, then plays itself again, so the tower keeps repeating this single state.
 * EffectFactory is injected, so the state must go through Container.Inject before it starts.
 */
using IoC;
using ru.albevex.orbix.world.effects;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.model;
using UnityEngine;

namespace ru.albevex.orbix.world.utils
{
    public class TeslaRoamingState : RoamingBaseState
    {
        protected ICooldownItem currentCooldown;

        private Transform bulletOutTransform;

        public TeslaRoamingState(Transform bulletOutTransform)
        {
            this.bulletOutTransform = bulletOutTransform;
        }

        [Inject]
        public IEffectFactory EffectFactory { private get; set; }

        public override void StartState()
        {
            var effect = EffectFactory.CreateEffect<OnceElectricalHitEffect>(bulletOutTransform.gameObject);
            effect.Play();
            
            currentCooldown = stateController.CooldownManager.AddCooldown(Random.Range(5f, 10f), null, () =>
            {
                StopState();
            }, 0, 1);
        }

        /// <summary>
        /// Both parameters are required here, unlike the other roaming states, which give them
        /// defaults; passing false for goToNextState ends the loop.
        /// </summary>
        public override void StopState(bool goToNextState, bool isDestroyed)
        {
            stateController.CooldownManager.RemoveCooldown(currentCooldown);
            
            if (goToNextState)
            {
                stateController.PlayState<TeslaRoamingState>();
            }
        }
    }
}
