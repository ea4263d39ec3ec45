/*
 * Animates a slider from 0 to 1 over the item's full duration, starting from the fraction already
 * elapsed.
 */
using ru.albevex.orbix.world.BuildingHints;

namespace src.PlanetTooltips
{
    public class PBCoreInformer : BaseBuildingHintInformer
    {
        public UISlider slider;

        public override void Initialize(BaseBuildingHintItem baseBuildingHintItem, global::ru.albevex.orbix.world.managers.ICooldownManager cooldownManager)
        {
            // No null check follows, so the hint item passed in must be a ProgressInformerItem.
            ProgressInformerItem item = baseBuildingHintItem as ProgressInformerItem;

            // The elapsed share of the duration, passed to the tween as its starting point.
            float progress = item.ElapsedTime/item.Duration;
            TweenSliderPermanent.Begin(slider.gameObject, 0, 1, item.Duration, progress);
            
        }
    }
}
