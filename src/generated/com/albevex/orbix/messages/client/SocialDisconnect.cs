/*
 * SocialDisconnect command holding a single short socialNetId, with a getter, a setter and a
 * ToString that formats it through BinarySerializeUtils.toString.
 */
using Albevex.Serialization;

namespace generated.com.albevex.orbix.messages.client
{
	public class SocialDisconnect : BasicCommand
	{
		public short socialNetId;

		public SocialDisconnect()
		{
		}

		public short getSocialNetId()
		{
			return this.socialNetId;
		}

		public void setSocialNetId(short socialNetId)
		{
			this.socialNetId = socialNetId;
		}

		public override string ToString()
		{
			return "{\"COMMAND\": \"SocialDisconnect\", \"socialNetId\": " + BinarySerializeUtils.toString(this.socialNetId) + "}";
		}
	}
}
