/*
 * Fills a clickable production tooltip from a ProductionTooltipItem. It chooses either a resource
 * icon at native size or the item's own sprite scaled to a fixed width, and switches between full
 * and normal backgrounds. Clicks are passed on to the item's OnClick.
 */
using ru.albevex.orbix.world.BuildingHints;

namespace src.PlanetTooltips
{
    public class ProductionTooltipInformer : ClickableTootlipInformer
    {
        public UISprite fullBg;
        public UISprite commonBg;
        public UISprite icon;

        private ProductionTooltipItem item;

        public override void Initialize(BaseBuildingHintItem baseBuildingHintItem, global::ru.albevex.orbix.world.managers.ICooldownManager cooldownManager)
        {
            base.Initialize(baseBuildingHintItem, cooldownManager);
            item = baseBuildingHintItem as ProductionTooltipItem;
          
            if (item != null)
            {
                // Without a custom sprite, the icon is derived from the resource and shown at its
                // native pixel size.
                if (item.Sprite == null)
                {
                    icon.spriteName = string.Format("Icon_Single_{0}", item.Resource);
                    icon.MakePixelPerfect();
                }
                else
                {
                    // A custom sprite instead gets a fixed width of 100, with its height following
                    // from the aspect ratio.
                    icon.spriteName = item.Sprite;
                    icon.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
                    icon.width = 100;
                }

                ChangeFull(item.IsFull);
            }
        }

        public override void OnClick()
        {
            // The click is handled entirely by the item stored in Initialize.
            item.OnClick();
        }

        /// <summary>
        /// The full and normal backgrounds always have opposite visibility; ChangeFull is public,
        /// so it can be called again after Initialize.
        /// </summary>
        public void ChangeFull(bool isFull)
        {
            fullBg.gameObject.SetActive(isFull);
            commonBg.gameObject.SetActive(!isFull);
        }
    }
}
