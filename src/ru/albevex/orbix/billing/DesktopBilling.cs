/*
 * Billing without a store purchase: Payment sends the verify request straight away with an empty
 * token and passes any VerifyPaymentResult to the caller. The price is a fixed text, the start and
 * end actions are never invoked here, and SendVerifyInappPurchase does nothing.
 */
using ru.albevex.orbix.gui;

namespace ru.albevex.orbix.billing
{
    using generated.com.albevex.payment.messages;
    using Assets.Common.Extensions;

    public class DesktopBilling : IBilling
    {
        [IoC.Inject]
        public network.IConnection MainConnection { protected  get; set; }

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


        /// <summary>
        /// The callback is not stored; it is captured by the response handler and runs only when
        /// the reply is a VerifyPaymentResult.
        /// </summary>
        public void Payment(string itemId, System.Action<VerifyPaymentResult> callback)
        {
            MainConnection.SendMessage(new GoogleVerifyInappPurchase
            {
                productId = itemId,
                purchaseToken = string.Empty,
                sessionKey = MainConnection.GetSessinKey(),
            }, cmd =>
            {
                var msg = cmd as VerifyPaymentResult;
                if (msg != null)
                {
                    callback.TryCall(msg);
                }
            });
        }

        public string GetLocalizedPriceString(string itemId)
        {
            return "10 usd";
        }

        public void SendVerifyInappPurchase(string PurchasedItemId, string purchaseToken)
        {
           
        }
    }
}
