/*
 * Shows a countdown as a slider and a remaining-time label, driven by a cooldown registered with
 * the cooldown manager passed to Initialize. Each cooldown tick calls Tick, which recomputes both
 * widgets from the cooldown's elapsed time and duration. Init can be called again: it removes
 * leftover tweens and the previous cooldown first, so only one cooldown ever updates this
 * informer. Boost moves the cooldown forward by a number of seconds. OnDestroy unregisters the
 * cooldown.
 */
using ru.albevex.orbix.unils.extensions;
using ru.albevex.orbix.world;
using ru.albevex.orbix.world.BuildingHints;
using ru.albevex.orbix.world.managers;
using UnityEngine;

namespace src.PlanetTooltips
{
    public class PBInformer : BaseBuildingHintInformer
    {
        public UISlider Slider;
        public UILabel Label;

        public ICooldownManager CooldownManager;

        private ICooldownItem currentCooldown;

        private ProgressInformerItem progressInformerItem;

        public override void Initialize(BaseBuildingHintItem baseBuildingHintItem, global::ru.albevex.orbix.world.managers.ICooldownManager cooldownManager)
        {
            // The manager must be stored before Init, which uses it to add and remove cooldowns.
            this.CooldownManager = cooldownManager;

            this.progressInformerItem = baseBuildingHintItem as ProgressInformerItem;

            this.Init();
        }

        public void Init()
        {
            // Tween components left on the widgets are destroyed so they don't fight the
            // cooldown-driven updates.
            if (this.Slider.gameObject.GetComponent<TweenSliderPermanent>())
            {
                Destroy(this.Slider.gameObject.GetComponent<TweenSliderPermanent>());
            }

            if (this.Label.gameObject.GetComponent<TweenTime>() != null)
            {
                Destroy(this.Label.gameObject.GetComponent<TweenTime>());
            }

            // The old cooldown is removed first; otherwise it would keep calling Tick alongside
            // the new one.
            if (this.currentCooldown != null)
            {
                this.CooldownManager.RemoveCooldown(this.currentCooldown);
            }

            // The new cooldown starts at the item's already elapsed time, so a bar shown partway
            // through resumes where it was.
            this.currentCooldown = this.CooldownManager.AddCooldown(this.progressInformerItem.Duration, this.Tick,
                                                                    null, this.progressInformerItem.ElapsedTime, Time.fixedDeltaTime * 2);

            // An immediate Tick fills the label and slider before the first cooldown callback
            // arrives.
            this.Tick();
        }

        public void Boost(int sec)
        {
            // Boost does nothing before Init has registered a cooldown.
            if (this.currentCooldown != null)
            {
                ((CooldownItem)this.currentCooldown).Tick(sec);
                // The widgets are redrawn right after the jump instead of waiting for the next
                // scheduled tick.
                this.Tick();
            }
        }

        private void Tick()
        {
            float normalized = this.currentCooldown.ElapsedTime/this.currentCooldown.Duration;

            float leftTime = this.currentCooldown.Duration - this.currentCooldown.ElapsedTime;
            // The remaining time is rounded up to whole seconds, so 4.2 seconds left is shown as
            // 5.
            this.Label.text = AlbevexHelper.GetTime(Mathf.CeilToInt(leftTime));

            this.Slider.value = normalized;
        }

        private void OnDestroy()
        {
            // Removing the cooldown stops the manager from calling Tick on the destroyed
            // informer's widgets.
            if (this.currentCooldown != null)
            {
                this.CooldownManager.RemoveCooldown(this.currentCooldown);
            }
        }
    }
}
