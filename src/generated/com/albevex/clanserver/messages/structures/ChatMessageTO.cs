/*
 * Holds one chat log entry: an action code, an int log date, publisher and member profile ids and
 * names, a free-form parameters string and a one-byte league rank. ChatMessageTOBinarySerializer
 * writes and reads these public fields directly, in declaration order, with the three strings in
 * UTF form. ToString renders all fields as JSON-style text, passing the strings through
 * BinarySerializeUtils.toString and concatenating the numbers directly.
 */
using Albevex.Serialization;

namespace generated.com.albevex.clanserver.messages.structures
{
	public class ChatMessageTO : BasicStructure
	{
 		public short actionCode;
  		/// <summary>
  		/// Sent as a 4-byte int, as are both profile ids.
  		/// </summary>
  		public int logDate;
  		public int publisherProfileId;
  		/// <summary>
  		/// Written with BinarySerializeUtils.writeUTF, as are memberName and parameters.
  		/// </summary>
  		public string publisherName;
  		public int memberProfileId;
  		public string memberName;
  		public string parameters;
  		/// <summary>
  		/// A single byte on the wire, written after the three strings.
  		/// </summary>
  		public byte leagueRank;

		public ChatMessageTO()
		{
		}

		public short getActionCode()
		{
			return actionCode;
		}

		public void setActionCode(short actionCode)
		{
			this.actionCode = actionCode;
		}

		public int getLogDate()
		{
			return logDate;
		}

		public void setLogDate(int logDate)
		{
			this.logDate = logDate;
		}

		public int getPublisherProfileId()
		{
			return publisherProfileId;
		}

		public void setPublisherProfileId(int publisherProfileId)
		{
			this.publisherProfileId = publisherProfileId;
		}

		public string getPublisherName()
		{
			return publisherName;
		}

		public void setPublisherName(string publisherName)
		{
			this.publisherName = publisherName;
		}

		public int getMemberProfileId()
		{
			return memberProfileId;
		}

		public void setMemberProfileId(int memberProfileId)
		{
			this.memberProfileId = memberProfileId;
		}

		public string getMemberName()
		{
			return memberName;
		}

		public void setMemberName(string memberName)
		{
			this.memberName = memberName;
		}

		public string getParameters()
		{
			return parameters;
		}

		public void setParameters(string parameters)
		{
			this.parameters = parameters;
		}

		public byte getLeagueRank()
		{
			return leagueRank;
		}

		public void setLeagueRank(byte leagueRank)
		{
			this.leagueRank = leagueRank;
		}

		public override string ToString()
		{
			return "{\"actionCode\": " + actionCode + ", \"logDate\": " + logDate + ", \"publisherProfileId\": " + publisherProfileId + ", \"publisherName\": " + BinarySerializeUtils.toString(publisherName) + ", \"memberProfileId\": " + memberProfileId + ", \"memberName\": " + BinarySerializeUtils.toString(memberName) + ", \"parameters\": " + BinarySerializeUtils.toString(parameters) + ", \"leagueRank\": " + leagueRank + "}";
		}
	}

}
