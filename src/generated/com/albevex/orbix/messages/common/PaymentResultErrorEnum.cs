namespace generated.com.albevex.orbix.messages.common
{
	/// <summary>
	/// VerifyPaymentResult.result; 0 is a verified payment.
	/// </summary>
	public enum PaymentResultErrorEnum
	{
		BILLING_ERROR_OK = 0
	}
}
