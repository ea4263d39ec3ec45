/*
 * Holds the quit-clan reply, which is only a short service result. ToString gives JSON-style text,
 * which the serializers use in their error logs.
 */
using Albevex.Serialization;

namespace generated.com.albevex.clanserver.messages.response
{
	public class QuitClanResponse : BasicCommand
	{
 		public short serviceResult;

		public QuitClanResponse()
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
			return "{\"COMMAND\": \"QuitClanResponse\"" + ", \"serviceResult\": " + BinarySerializeUtils.toString(serviceResult) + "}";
		}
	}

}
