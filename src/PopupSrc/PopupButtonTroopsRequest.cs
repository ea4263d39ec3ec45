/*
 * Popup button for requesting troops at the clan castle, and also registered as the castle's
 * listener. Outside cooldown, a click opens an input box whose send callback passes the typed
 * message to RequestTroops, unless the button is greyed out. During cooldown, a click opens a gem
 * dialog to finish now. The IsCooldown setter keeps the gem label, gem sprite and caption in step
 * with the castle's state.
 */
using UnityEngine;
using src.Interfaces;
using ru.albevex.orbix.world.model.buildings;
using ru.albevex.orbix.unils.extensions;
using IoC;

namespace src.PopupSrc
{
    public class PopupButtonTroopsRequest : PopupButtonBase, IClanCastleBuilldingListener
    {
        public UISprite icon;
        public UILabel priceGemLbl;
        public UISprite priceGemSp;

        private bool isCooldown;
        /// <summary>
        /// Set from outside this class. When true, the icon is drawn black on enable, and a click
        /// only shows a red message.
        /// </summary>
        public bool isGreyedOut = false;
        public UILabel titleLbl;

        [Inject]
        public ISectorUIManager SectorUIManager { private get; set; }

        protected override void Click()
        {
            var building = SectorUIManager.GetBuilding<IClanCastleBuillding>();

            Debug.LogWarning(isGreyedOut);

            // This decision uses the building's own cooldown flag, not this button's cached one.
            if (!building.IsCooldown)
            {
                if (!isGreyedOut)
                {
                    this.GetRootContext().InputBox = new InputBoxContext()
                    {
                        Message = Localization.Localize("ClanRequestTroopsWindowText"),
                        Title = Localization.Localize("ClanRequestTroopsWindowCaption"),
                        OnSend = OnSendRequest
                    };
                    mmController.ChangeState(MainMenuState.InputBox, true, false);
                }
                else
                {
                    mmController.ShowMessageRed(Localization.Localize("ClanBuildingFullButtonCaption"));
                }
            }
            else
            {
                mmController.ShowDialogFinishNowREQUESTTROOPS(building.GetRequestTroopsNowPriceGem);
            }
        }

        public override int GetPriority()
        {
            return 2;
        }

        public bool IsCooldown
        {
            get { return isCooldown; }
            set
            {
                // The price label and sprite are visible only during cooldown, and the price is
                // re-read from the building when cooldown begins.
                isCooldown = value;

                priceGemLbl.gameObject.SetActive(value);
                priceGemSp.gameObject.SetActive(value);

                if (value)
                {
                    IClanCastleBuillding building = SectorUIManager.GetBuilding<IClanCastleBuillding>();
                    priceGemLbl.text = building.GetRequestTroopsNowPriceGem.ToString();
                }

                titleLbl.text = value ? Localization.Get("ClanTroopsRequestNowButtonCaption", true) : Localization.Get("ClanBuildingTroopsButtonCaption", true);
            }
        }

        private void OnSendRequest(string msg)
        {
            var building = SectorUIManager.GetBuilding<IClanCastleBuillding>();
            building.RequestTroops(msg);
        }

        void OnEnable()
        {
            // If the manager has not been injected yet, nothing is subscribed and the icon color
            // is left unchanged.
            if(SectorUIManager == null)
            {
                return;
            }

            var building = SectorUIManager.GetBuilding<IClanCastleBuillding>();

            if (building != null)
            {
                IsCooldown = building.IsCooldown;
                building.SubscribeListener(this);
            }
            icon.color = isGreyedOut ? Color.black : Color.white;
        }

        private void OnCooldownStart()
        {
            IsCooldown = true;
        }

        public void OnCooldownEnd()
        {
            IsCooldown = false;
        }

        /// <summary>
        /// This updates only the label text; its visibility stays as IsCooldown last set it.
        /// </summary>
        public void OnBoostPriceChanged(int price)
        {
            priceGemLbl.text = price.ToString();
        }
    }


}
