/*
 * Carries one chat entry as public fields with get/set pairs: numeric ids, a date value, three
 * strings, a byte array for the clan emblem, a league rank byte and a short action code.
 * ChatMessageItemBinarySerializer reads and writes these fields directly rather than through the
 * accessors. ToString builds JSON-shaped text, passing the strings and the emblem array through
 * BinarySerializeUtils helpers and printing numbers as they are.
 */
using Albevex.Serialization;
namespace generated.com.albevex.orbix.messages.structures
{
	public class ChatMessageItem : BasicStructure
	{
		public  int date;
		public  int clanId;
		public  string clanName;
		/// <summary>
		/// The setter stores the given array reference, so later changes to that array show up
		/// here. The serializer writes a null emblem the same way as an empty one.
		/// </summary>
		public  byte[] clanEmblem;
		public  int profileId;
		public  string profileName;
		public  string text;
		public  byte leagueRank;
		public  short actionCode;

		public int getDate()
		{
			return this.date;
		}

		public void  setDate(int date)
		{
			this.date = date;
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

		public byte[] getClanEmblem()
		{
			return this.clanEmblem;
		}

		public void  setClanEmblem(byte[] clanEmblem)
		{
			this.clanEmblem = clanEmblem;
		}

		public int getProfileId()
		{
			return this.profileId;
		}

		public void  setProfileId(int profileId)
		{
			this.profileId = profileId;
		}

		public string getProfileName()
		{
			return this.profileName;
		}

		public void  setProfileName(string profileName)
		{
			this.profileName = profileName;
		}

		public string getText()
		{
			return this.text;
		}

		public void  setText(string text)
		{
			this.text = text;
		}

		public byte getLeagueRank()
		{
			return this.leagueRank;
		}

		public void  setLeagueRank(byte leagueRank)
		{
			this.leagueRank = leagueRank;
		}

		public short getActionCode()
		{
			return this.actionCode;
		}

		public void  setActionCode(short actionCode)
		{
			this.actionCode = actionCode;
		}

        /// <summary>
        /// The serializer logs this text after a failed read, when fields later in the order are
        /// still at their defaults.
        /// </summary>
        public override string ToString()
        {
            return "{\"date\": " + this.date + ", \"clanId\": " + this.clanId + ", \"clanName\": " + BinarySerializeUtils.toString(this.clanName) + ", \"clanEmblem\": " + BinarySerializeUtils.arrayToString(this.clanEmblem) + ", \"profileId\": " + this.profileId + ", \"profileName\": " + BinarySerializeUtils.toString(this.profileName) + ", \"text\": " + BinarySerializeUtils.toString(this.text) + ", \"leagueRank\": " + this.leagueRank + ", \"actionCode\": " + this.actionCode + "}";
        }
	}
}
