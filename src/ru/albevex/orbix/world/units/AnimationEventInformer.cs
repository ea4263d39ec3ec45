/*
 * Forwards animation events to delegates that controllers assign: Die, OnEndAnimation and
 * PlayJawFire invoke OnDie, OnEndAnimationAction and OnPlayJawFire, while the other handlers have
 * empty bodies and do nothing. DragonController, for one, subscribes to OnPlayJawFire.
 */
using Assets.Common.Extensions;
using UnityEngine;

namespace ru.albevex.orbix.world.units {
    public class AnimationEventInformer : MonoBehaviour {
        public System.Action OnDie { get; set; }

        public System.Action OnEndAnimationAction { get; set; }
        public System.Action OnPlayJawFire { get; set; }

        void Attack() {
        }

        void Die() {
            this.OnDie.TryCall();
        }

        void OnEndAnimation() {
            this.OnEndAnimationAction.TryCall();
        }

        void PlayJawFire()
        {
            this.OnPlayJawFire.TryCall();
        }

        void OnWhipAttackStart() {
        }

        void OnWhipAnimationEnd() {
        }

        void GrabUnit() {
        }

        public void ThrowUnit() {
        }

        public void OnGrabAnimationEnd() {
        }

        public void IdleAnimationEnd() {
        }
    }
}
