/*
 * Describes a friend's profile as public fields with get/set pairs (isOnline for the flag): ids,
 * name, cups, experience, league rank, clan data, a nested SocialLink and an online flag.
 * FriendProfileStructureBinarySerializer writes these fields in declaration order, with an extra
 * short before the SocialLink. ToString renders JSON-shaped text, sending the strings, clanRank
 * and the nested SocialLink through BinarySerializeUtils.toString.
 */
using Albevex.Serialization;
namespace generated.com.albevex.orbix.messages.structures
{
	public class FriendProfileStructure : BasicStructure
	{
		public  int profileId;
		public  string name;
		public  int cups;
		public  int experience;
		public  int leagueRank;
		public  int clanId;
		public  string clanName;
		/// <summary>
		/// Here the clan emblem is a single byte, while ChatMessageItem holds it as a byte array,
		/// so the two are not interchangeable on the wire.
		/// </summary>
		public  byte clanEmblem;
		public  short clanRank;
		/// <summary>
		/// Stored by reference. The serializer hands it to the SocialLink structure serializer from
		/// BinarySerializer rather than writing its fields itself.
		/// </summary>
		public  SocialLink socialLink;
		/// <summary>
		/// On the wire, true becomes 0xFF and false becomes 0x00.
		/// </summary>
		public  bool online;

		public int getProfileId()
		{
			return this.profileId;
		}

		public void  setProfileId(int profileId)
		{
			this.profileId = profileId;
		}

		public string getName()
		{
			return this.name;
		}

		public void  setName(string name)
		{
			this.name = name;
		}

		public int getCups()
		{
			return this.cups;
		}

		public void  setCups(int cups)
		{
			this.cups = cups;
		}

		public int getExperience()
		{
			return this.experience;
		}

		public void  setExperience(int experience)
		{
			this.experience = experience;
		}

		public int getLeagueRank()
		{
			return this.leagueRank;
		}

		public void  setLeagueRank(int leagueRank)
		{
			this.leagueRank = leagueRank;
		}

		public int getClanId()
		{
			return this.clanId;
		}

		public void  setClanId(int clanId)
		{
			this.clanId = clanId;
		}

		public string getClanName()
		{
			return this.clanName;
		}

		public void  setClanName(string clanName)
		{
			this.clanName = clanName;
		}

		public byte getClanEmblem()
		{
			return this.clanEmblem;
		}

		public void  setClanEmblem(byte clanEmblem)
		{
			this.clanEmblem = clanEmblem;
		}

		public short getClanRank()
		{
			return this.clanRank;
		}

		public void  setClanRank(short clanRank)
		{
			this.clanRank = clanRank;
		}

		public SocialLink getSocialLink()
		{
			return this.socialLink;
		}

		public void  setSocialLink(SocialLink socialLink)
		{
			this.socialLink = socialLink;
		}

		public bool isOnline()
		{
			return this.online;
		}

		public void  setOnline(bool online)
		{
			this.online = online;
		}

        public override string ToString()
        {
            return "{\"profileId\": " + this.profileId + ", \"name\": " + BinarySerializeUtils.toString(this.name) + ", \"cups\": " + this.cups + ", \"experience\": " + this.experience + ", \"leagueRank\": " + this.leagueRank + ", \"clanId\": " + this.clanId + ", \"clanName\": " + BinarySerializeUtils.toString(this.clanName) + ", \"clanEmblem\": " + this.clanEmblem + ", \"clanRank\": " + BinarySerializeUtils.toString(this.clanRank) + ", \"socialLink\": " + BinarySerializeUtils.toString(this.socialLink) + ", \"online\": " + this.online + "}";
        }
	}
}
