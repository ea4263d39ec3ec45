/*
 * Handles Google Play purchases through Unibill. Payment stores the caller's callback under the
 * item id and starts the store purchase. When the purchase completes, the purchase token is read
 * out of the receipt and stored with the item id in PlayerPrefs, then sent to the server for
 * verification. The stored pair is cleared when the server returns result 0, 1 or 4 and kept
 * otherwise, so AndroidPlatform.OnPlanetLoad can send it again on a later launch.
 */
using UnityEngine;
using generated.com.albevex.payment.messages;
using System.Collections.Generic;
using ru.albevex.orbix.gui;
using Assets.Common.Extensions;
using Unibill;

namespace ru.albevex.orbix.billing
{
    public class AndroidBilling : IBilling 
    {
        [IoC.Inject]
        public network.IConnection MainConnection { protected  get; set; }

        /// <summary>
        /// Keyed by item id; a second Payment for the same id replaces the earlier callback, and
        /// entries are never removed.
        /// </summary>
        Dictionary<string, System.Action<VerifyPaymentResult>> callbacks = new Dictionary<string, System.Action<VerifyPaymentResult>>();

        public System.Action OnVerifyInappPurchaseStart
        {
            get;
            set;
        }

        public System.Action OnVerifyInappPurchaseEnd
        {
            get;
            set;
        }

        public AndroidBilling()
        {
            // Without the inventory resource no Unibill handler is attached and Initialise is
            // never called.
            if (Resources.Load("unibillInventory.json") == null)
            {
                Debug.LogError("You must define your purchasable inventory within the inventory editor!");
            }
            else
            {
                Unibiller.onBillerReady += onBillerReady;
                Unibiller.onTransactionsRestored += onTransactionsRestored;
                Unibiller.onPurchaseFailed += onFailed;
                Unibiller.onPurchaseCompleteEvent += onPurchased;
                Unibiller.onPurchaseDeferred += onDeferred;
                Unibiller.onPurchaseComplete += onPurchasedComplete;
                Unibiller.Initialise();
            }
        }

        private void onBillerReady(UnibillState state) {}

        private void onTransactionsRestored (bool success) {}

        private void onFailed(PurchaseFailedEvent e) {}

        private void onDeferred(PurchasableItem item) {}

        private void onPurchasedComplete(PurchasableItem obj) {}

        /// <summary>
        /// The receipt is JSON whose "json" field is itself a JSON string, so it is decoded twice
        /// to reach purchaseToken.
        /// </summary>
        private void onPurchased(PurchaseEvent e)
        {
            OnVerifyInappPurchaseStart.TryCall();

            var dic = Unibill.Impl.MiniJSON.jsonDecode(e.Receipt);
            var dicJson = (string)((Dictionary<string, object>)dic)["json"];
            dic = Unibill.Impl.MiniJSON.jsonDecode(dicJson);
            var dicToken = (string) (((Dictionary<string,object>)dic)["purchaseToken"]);

            // Saved before the request goes out, so a verification that gets no answer can be
            // resent from PlayerPrefs after a restart.
            PlayerPrefs.SetString("inAppVerifyToken", dicToken);
            PlayerPrefs.SetString("inAppVerifyPurchasedItem", e.PurchasedItem.Id);

            SendVerifyInappPurchase(e.PurchasedItem.Id, dicToken);
        }


        /// <summary>
        /// Called from onPurchased and from AndroidPlatform.OnPlanetLoad with the stored pair.
        /// After a restart no callback is registered for the item, so a success then only clears
        /// the stored pair.
        /// </summary>
        public void SendVerifyInappPurchase(string PurchasedItemId, string purchaseToken)
        {
            MainConnection.SendMessage(new GoogleVerifyInappPurchase
            {
                productId = PurchasedItemId,
                purchaseToken = purchaseToken,
                sessionKey = MainConnection.GetSessinKey(),
            }, cmd =>
            {
                var msg = cmd as VerifyPaymentResult;
                if (msg != null)
                {
                    // Fires for every VerifyPaymentResult whatever its result; other response
                    // types fire neither the end action nor the callback.
                    OnVerifyInappPurchaseEnd.TryCall();

                    if (msg.result == 0)
                    {
                        System.Action<VerifyPaymentResult> callback;
                        if (callbacks.TryGetValue(PurchasedItemId, out callback))
                            callback.TryCall(msg);
                        PlayerPrefs.SetString("inAppVerifyToken", string.Empty);
                        PlayerPrefs.SetString("inAppVerifyPurchasedItem", string.Empty);
                    }
                    if (msg.result == 4 ||
                        msg.result == 1)
                    {
                        PlayerPrefs.SetString("inAppVerifyToken", string.Empty);
                        PlayerPrefs.SetString("inAppVerifyPurchasedItem", string.Empty);
                    }
                }
            });
        }

        public void Payment(string itemId, System.Action<VerifyPaymentResult> callback)
        {
            callbacks[itemId] = callback;
            Unibiller.initiatePurchase(itemId);
        }

        public string GetLocalizedPriceString(string itemId)
        {
            var item = Unibiller.GetPurchasableItemById(itemId);
            return item.localizedPriceString;
        }
    }
}
