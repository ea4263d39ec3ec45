using Albevex.Serialization;

namespace generated.com.albevex.clanserver.messages.response
{
	/// <summary>
	/// Reply to a rating update; it carries only a result code.
	/// </summary>
	public class UpdateRatingResponse : BasicCommand
	{
 		public short serviceResult;

		public UpdateRatingResponse()
		{
		}

		public short getServiceResult()
		{
			return serviceResult;
		}

		public void setServiceResult(short serviceResult)
		{
			this.serviceResult = serviceResult;
		}

		public override string ToString()
		{
			return "{\"COMMAND\": \"UpdateRatingResponse\"" + ", \"serviceResult\": " + BinarySerializeUtils.toString(serviceResult) + "}";
		}
	}

}
