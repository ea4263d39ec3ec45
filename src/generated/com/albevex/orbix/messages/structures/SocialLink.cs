/*
 * Holds one social link as a short network code and a string id, with plain getters and setters.
 * ToString renders a JSON-like text that the serializers put into their error logs.
 */
namespace generated.com.albevex.orbix.messages.structures
{
	using Albevex.Serialization;


	public class SocialLink : BasicStructure
	{
		public short socialNet;
		public string stringId;

		public SocialLink()
		{
		}


		public short getSocialNet()
		{
			return socialNet;
		}

		public void setSocialNet(short socialNet)
		{
			this.socialNet = socialNet;
		}

		public string getStringId()
		{
			return stringId;
		}

		public void setStringId(string stringId)
		{
			this.stringId = stringId;
		}


		override public string ToString()
		{
			return "{\"socialNet\": " + BinarySerializeUtils.toString(socialNet) + ", \"stringId\": " + BinarySerializeUtils.toString(stringId) + "}";
		}
	}
}
