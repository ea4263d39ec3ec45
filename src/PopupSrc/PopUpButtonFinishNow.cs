/*
 * Popup button offering to finish the current upgrade, construction or obstacle removal for gems.
 * While the button is enabled, each Tick reads the gem price and the localized object name from
 * the sector UI manager and caches them in fields. Click reuses those cached values, so it acts on
 * the price from the most recent tick. A zero price shows a check icon instead of a gem count, and
 * Click passes any price of zero or less straight to BoostProcess without a confirmation dialog.
 */
using UnityEngine;
using src.Interfaces;
using ru.albevex.orbix.world.managers;
using IoC;

namespace src.PopupSrc
{
    public class PopupButtonFinishNow : PopupButtonBase
    {
        public UILabel priceLbl;
        public UISprite icon;
        /// <summary>
        /// Holds the last price read by UpdatePriceLbl; Click uses this value rather than asking
        /// the manager again.
        /// </summary>
        private int price;
        private string buildName;
        private string gemIcon = "MI_crystal";
        private string checkIcon = "open_now";

        public BtnType type = BtnType.Upgrade;

        [Inject]
        public ISectorUIManager SectorUiManager { private get; set; }

        [Inject]
        public IUserProfileManager UserProfileManager { private get; set; }

        [Inject]
        public ICheckBuyManager CheckBuyManager { private get; set; }
        [Inject]
        public ISectorUIManager SectorUIManager { get; set; }

        /// <summary>
        /// OnEnable and OnDisable set this flag, so a hidden button skips price updates.
        /// </summary>
        public bool IsActive { get; set; }

        public void UpdatePriceLbl()
        {
            if (!IsActive)
                return;
            price = SectorUiManager.GetGemBuildTimePrice();
            buildName = Localization.Localize(SectorUiManager.GetActiveSectorObject().GetName());

            if (price != 0)
            {
                priceLbl.text = price.ToString();
                // The label color comes from comparing the price with the player's current gem
                // count.
                priceLbl.color = AlbevexHelper.GetColorPriceGem(price, UserProfileManager.GetGems());
                icon.spriteName = gemIcon;
            }
            else
            {
                priceLbl.text = string.Empty;
                icon.spriteName = checkIcon;
            }
            icon.MakePixelPerfect();
        }

        protected override void Tick()
        {
            UpdatePriceLbl();
        }

        void OnEnable()
        {
            IsActive = true;
        }

        void OnDisable()
        {
            IsActive = false;
        }

        protected override void Click()
        {
            if (!CheckBuyManager.CheckGem(price))
            {
                mmController.ShowDialogUnsufficientGems(price);
                return;
            }

            if(price <= 0)
            {
                SectorUIManager.BoostProcess(price);
                return;
            }

            // The type picks which confirmation dialog is shown; any type other than these three
            // shows no dialog.
            switch (type)
            {
                case BtnType.Upgrade:
                    mmController.ShowDialogFinishNowUPGRADE(buildName, price);
                    break;
                case BtnType.Build:
                    mmController.ShowDialogFinishNowCONSTRUCTION(buildName, price);
                    break;
                case BtnType.Obstacle:
                    mmController.ShowDialogFinishNowREMOVEOBSTACLE(buildName, price);
                    break;
            }
        }

        public override int GetPriority()
        {
            return 2;
        }
    }
}
