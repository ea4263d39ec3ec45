namespace generated.com.albevex.orbix.messages.common
{
	/// <summary>
	/// The status field of the replies; 0 is success, any other value an error code.
	/// </summary>
	public enum CommonServerResponseStatus
	{
		STATUS_OK = 0
	}
}
