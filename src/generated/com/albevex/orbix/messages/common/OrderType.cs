namespace generated.com.albevex.orbix.messages.common
{
	/// <summary>
	/// VerifyPaymentResult.orderType of a purchase.
	/// </summary>
	public enum OrderType
	{
		BUYING = 0
	}
}
