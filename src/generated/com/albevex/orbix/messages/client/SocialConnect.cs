/*
 * SocialConnect command carrying a SocialLink structure, an authKey string and an array of
 * friendIds, with getters, setters and a JSON-like ToString.
 */
using generated.com.albevex.orbix.messages.structures;
using Albevex.Serialization;

namespace generated.com.albevex.orbix.messages.client
{
	public class SocialConnect : BasicCommand
	{
		public SocialLink socialLink;

		public string authKey;

		public string[] friendIds;

		public SocialConnect()
		{
		}

		public SocialLink getSocialLink()
		{
			return this.socialLink;
		}

		public void setSocialLink(SocialLink socialLink)
		{
			this.socialLink = socialLink;
		}

		public string getAuthKey()
		{
			return this.authKey;
		}

		public void setAuthKey(string authKey)
		{
			this.authKey = authKey;
		}

		public string[] getFriendIds()
		{
			return this.friendIds;
		}

		public void setFriendIds(string[] friendIds)
		{
			this.friendIds = friendIds;
		}

		public override string ToString()
		{
			// authKey is replaced by *** when set, so the key itself does not appear in this text,
			// which SocialConnectBinarySerializer also logs on read errors.
			return string.Concat(new object[]
			{
				"{\"COMMAND\": \"SocialConnect\", \"socialLink\": ",
				BinarySerializeUtils.toString(this.socialLink),
				", \"authKey\": ",
				BinarySerializeUtils.toString(this.authKey != null ? "***" : null),
				", \"friendIds\": ",
				BinarySerializeUtils.arrayToString(this.friendIds),
				"}"
			});
		}
	}
}
