/*
 * Fills a health tooltip from an HPTooltipItem. It sets the progress bar to the item's percentage.
 * Unless the tooltip is flagged as an island, it also picks the level sprite and a red or blue
 * sprite set depending on whether the item is an enemy. On the first Initialize call it remembers
 * the bar's foreground color.
 */
using ru.albevex.orbix.world.BuildingHints;
using UnityEngine;

namespace src.PlanetTooltips
{
    public class HPTooltipInformer : BaseTooltipInformer
    {
        public UIProgressBar progressBar;

        private Color startColorForeground;

        public UISprite lvlBgSprite;
        public UISprite lvlSprite;
        public UISprite hpBgSprite;
        public UISprite hpBarSprite;
        
        public bool isIsland;
        /// <summary>
        /// This flag is cleared at the end of the first Initialize call even when that call
        /// received no HPTooltipItem; in that case the color is never captured.
        /// </summary>
        private bool isFirstInitialize = true;

        public override void Initialize(BaseBuildingHintItem baseBuildingHintItem, global::ru.albevex.orbix.world.managers.ICooldownManager cooldownManager)
        {
            HPTooltipItem isItem = baseBuildingHintItem as HPTooltipItem;

            if (isItem != null)
            {
                this.progressBar.value = isItem.pct;

                if (!isIsland)
                {
                    // The level sprite name is built from the level number; level 3 gives
                    // "BarLvl_3".
                    lvlSprite.spriteName = "BarLvl_" + isItem.lvl;

                    if (isItem.isEnemy)
                    {
                        lvlBgSprite.spriteName = "LevelBlockRed";
                        hpBgSprite.spriteName = "BarBgRed";
                        hpBarSprite.spriteName = "LifeRed";
                    }
                    else
                    {
                        lvlBgSprite.spriteName = "LevelBlockBlue";
                        hpBgSprite.spriteName = "BarBgBlue";
                        hpBarSprite.spriteName = "LifeBlue";
                    }

                    // MakePixelPerfect resizes the sprite to its native pixel size; restoring the
                    // saved height means only the width follows the new level sprite.
                    int height = lvlSprite.height;
                    lvlSprite.MakePixelPerfect();
                    lvlSprite.height = height;
                }

                if (isFirstInitialize)
                {
                    startColorForeground = progressBar.foregroundWidget.color;
                }
            }

            isFirstInitialize = false;
        }
    }
}
