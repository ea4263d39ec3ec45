/*
 * Holds the lower-in-rank reply: a service result, a short social id, an int profile id and a
 * short rank, as public fields with plain getters and setters. The serializer reads and writes
 * these public fields directly, in that order. ToString builds JSON-style text. It passes
 * serviceResult and rank through BinarySerializeUtils.toString, while socialId and profileId are
 * joined as plain numbers.
 */
using Albevex.Serialization;

namespace generated.com.albevex.clanserver.messages.response
{
	public class LowerInRankResponse : BasicCommand
	{
 		public short serviceResult;
  		public short socialId;
  		public int profileId;
  		public short rank;

		public LowerInRankResponse()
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

		public short getSocialId()
		{
			return socialId;
		}

		public void setSocialId(short socialId)
		{
			this.socialId = socialId;
		}

		public int getProfileId()
		{
			return profileId;
		}

		public void setProfileId(int profileId)
		{
			this.profileId = profileId;
		}

		public short getRank()
		{
			return rank;
		}

		public void setRank(short rank)
		{
			this.rank = rank;
		}

		public override string ToString()
		{
			return "{\"COMMAND\": \"LowerInRankResponse\"" + ", \"serviceResult\": " + BinarySerializeUtils.toString(serviceResult) + ", \"socialId\": " + socialId + ", \"profileId\": " + profileId + ", \"rank\": " + BinarySerializeUtils.toString(rank) + "}";
		}
	}

}
