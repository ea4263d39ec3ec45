/*
 * Drives the training progress bar of the unit shop: it subscribes in Awake to
 * ShopUnits.OnStartProgressBar and, on each call, tweens the slider and counts the label down over
 * the remaining time. On destroy it unsubscribes and removes any held cooldown through the
 * CooldownManager.
 */
using Assets.Common.Extensions;
using IoC;
using ru.albevex.orbix.unils.extensions;
using ru.albevex.orbix.world.managers;
using UnityEngine;

namespace src.Windows.ShopUnits {
    public class TrainingUnitProgressBar : MonoBehaviour {
        public UISlider slider;
        public UILabel label;

        private ICooldownItem currentCooldown;

        [Inject]
        public ICooldownManager CooldownManager { get; private set; }

        private void Awake() {
            var context = this.GetRootContext().ShopUnits;

            context.OnStartProgressBar += StartProgressBar;
        }

        private void StartProgressBar(int current, int max) {
            // current*1.0f/max is the elapsed fraction in floating point, avoiding integer
            // division; e.g. 15 of 60 gives 0.25.
            TweenSliderPermanent.Begin(gameObject, 0f, 1f, max, current*1.0f/max);
            // The label counts down the remaining time, e.g. 60 - 15 = 45.
            TweenTime.Begin(label.gameObject, (max - current), 0, (max - current), "{0}", null, true);
        }

        private void Tick() {
            var progress = currentCooldown.ElapsedTime/currentCooldown.Duration;
            var duration = currentCooldown.Duration - currentCooldown.ElapsedTime;
            label.text = AlbevexHelper.GetTime((int)duration);
            slider.value = progress;
        }

        private void OnEndCooldown() {
            currentCooldown = null;
        }

        private void OnDestroy() {
            var context = this.GetRootContext().ShopUnits;

            context.OnStartProgressBar -= StartProgressBar;
            if (currentCooldown != null) {
                CooldownManager.RemoveCooldown(currentCooldown);
            }
        }
    }
}
