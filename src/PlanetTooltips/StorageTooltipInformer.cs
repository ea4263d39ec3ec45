/*
 * Shows a stored resource count with that resource's icon, taken from a StorageTooltipItem.
 */
using ru.albevex.orbix.world.BuildingHints;
using UnityEngine;

namespace src.PlanetTooltips
{
    public class StorageTooltipInformer : BaseTooltipInformer
    {
        public UILabel count;
        public UISprite bg;
        public UISprite icon;

        private StorageTooltipItem item;

        public override void Initialize(BaseBuildingHintItem baseBuildingHintItem, global::ru.albevex.orbix.world.managers.ICooldownManager cooldownManager)
        {
            base.Initialize(baseBuildingHintItem, cooldownManager);
            item = baseBuildingHintItem as StorageTooltipItem;
            if (item != null)
            {
                // The icon sprite name is built from the resource and then sized to its native
                // pixel dimensions.
                icon.spriteName = string.Format("Icon_Single_{0}", item.Resource);
                icon.MakePixelPerfect();

                count.text = item.count.ToString();

                // A count of exactly 0 turns the label red; this method never sets the color in
                // any other case.
                if (item.count == 0)
                {
                    count.color = Color.red;
                }
            }
        }
    }
}
