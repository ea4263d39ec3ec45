/*
 * Holds the post-to-chat reply, which is only a short service result. ToString gives JSON-style
 * text, which the serializers use in their error logs.
 */
using Albevex.Serialization;

namespace generated.com.albevex.clanserver.messages.response
{
	public class PostToChatResponse : BasicCommand
	{
 		public short serviceResult;

		public PostToChatResponse()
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
			return "{\"COMMAND\": \"PostToChatResponse\"" + ", \"serviceResult\": " + BinarySerializeUtils.toString(serviceResult) + "}";
		}
	}

}
