/*
 * In-app purchase interface: Payment reports a VerifyPaymentResult through a callback, with start
 * and end hooks around purchase verification.
 */
using generated.com.albevex.payment.messages;

namespace ru.albevex.orbix.billing
{
	public interface IBilling
	{
		System.Action OnVerifyInappPurchaseStart { get; set; }

		System.Action OnVerifyInappPurchaseEnd { get; set; }

		void Payment(string itemId, System.Action<VerifyPaymentResult> callback);

		string GetLocalizedPriceString(string itemId);

		void SendVerifyInappPurchase(string PurchasedItemId, string purchaseToken);
	}
}
