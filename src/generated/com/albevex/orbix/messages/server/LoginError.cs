/*
 * Holds the server's login failure reply, made of an error code, a ban reason and an end value,
 * with plain accessors and a JSON-like ToString for logs.
 */
using Albevex.Serialization;

namespace generated.com.albevex.orbix.messages.server
{
	public class LoginError : BasicCommand

	{

		public short error;
		public int banReason;
		/// <summary>
		/// Sent on the wire divided by 1,000, so a value decoded by LoginErrorBinarySerializer is
		/// always a multiple of 1,000.
		/// </summary>
		public long endDate;
		public LoginError()
		{
		}
		public short getError()
		{
			return error;
		}
		public void setError(short error)
		{
			this.error = error;
		}
		public int getBanReason()
		{
			return banReason;
		}
		public void setBanReason(int banReason)
		{
			this.banReason = banReason;
		}
		public long getEndDate()
		{
			return endDate;
		}
		public void setEndDate(long endDate)
		{
			this.endDate = endDate;
		}
		public override string ToString()
		{
			return "{\"COMMAND\": \"LoginError\", " +
				"\"error\": " + BinarySerializeUtils.toString((object)error) + ", " +
				"\"banReason\": " + banReason + ", " +
				"\"endDate\": " + endDate + "}";
		}
	}

}
