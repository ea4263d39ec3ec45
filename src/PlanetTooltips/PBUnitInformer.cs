/*
 * Adds a unit icon and a "full" display to the countdown informer. Initialize runs the base
 * countdown setup, then, if the item is a ProgressInformerUnitItem, names the icon sprite after
 * the unit. CheckState switches between the countdown widgets and the full widgets.
 */
using ru.albevex.orbix.world.BuildingHints;
using UnityEngine;

namespace src.PlanetTooltips
{
    public class PBUnitInformer : PBInformer
    {
        public UISprite Icon;
        
        public UISprite FullBg;

        public UILabel FullLbl;

        public GameObject foreground;
        public GameObject iconBG;

        /// <summary>
        /// The two widget groups always have opposite visibility. With isFull true, the icon,
        /// slider, label, foreground and icon background hide, and the full background and label
        /// show.
        /// </summary>
        public void CheckState(bool isFull)
        {
            this.Icon.gameObject.SetActive(!isFull);
            this.Slider.gameObject.SetActive(!isFull);
            this.Label.gameObject.SetActive(!isFull);
            this.foreground.SetActive(!isFull);
            this.iconBG.SetActive(!isFull);
            this.FullBg.gameObject.SetActive(isFull);
            this.FullLbl.gameObject.SetActive(isFull);
        }

        public override void Initialize(BaseBuildingHintItem baseBuildingHintItem, global::ru.albevex.orbix.world.managers.ICooldownManager cooldownManager)
        {
            // The base countdown is set up first, for every item type; the icon below is set only
            // for unit items.
            base.Initialize(baseBuildingHintItem, cooldownManager);

            var item = baseBuildingHintItem as ProgressInformerUnitItem;

            if (item != null)
            {
                // A unit named "X" selects the sprite "X_small".
                this.Icon.spriteName = string.Format("{0}_small", item.UnitName);
            }
        }
    }
}
