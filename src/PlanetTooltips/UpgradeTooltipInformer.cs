/*
 * A clickable upgrade tooltip that keeps its UpgradeTooltipItem and passes clicks on to it.
 */
using ru.albevex.orbix.world.BuildingHints;

namespace src.PlanetTooltips
{
    public class UpgradeTooltipInformer : ClickableTootlipInformer
    {
        private UpgradeTooltipItem item;

        public override void Initialize(BaseBuildingHintItem baseBuildingHintItem, global::ru.albevex.orbix.world.managers.ICooldownManager cooldownManager)
        {
            base.Initialize(baseBuildingHintItem, cooldownManager);

            item = baseBuildingHintItem as UpgradeTooltipItem;
        }

        public override void OnClick()
        {
            // The click goes to the item stored in the last Initialize call.
            item.OnClick();
        }
    }
}
