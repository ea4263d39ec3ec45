/*
 * Holds the result of a social-network connect request. It carries a status code, an errors
 * string, an array of friend profiles, a separate total friend count and a session key. It has
 * plain accessors and a JSON-like ToString that hides the session key's value.
 */
namespace generated.com.albevex.orbix.messages.server
{
	using FriendProfileStructure = generated.com.albevex.orbix.messages.structures.FriendProfileStructure;
	using Albevex.Serialization;
	using BasicCommand = Albevex.Serialization.BasicCommand;
	using BinarySerializeUtils = Albevex.Serialization.BinarySerializeUtils;

	public class SocialConnectResponse : BasicCommand
	{
		public short status;
		public string errors;
		/// <summary>
		/// When null, this is serialized as count 0 and read back as an empty array.
		/// </summary>
		public FriendProfileStructure[] friendProfileStructures;
		/// <summary>
		/// Sent as its own short. The code does not tie it to friendProfileStructures.Length, so it
		/// can differ from the array's size.
		/// </summary>
		public short totalFriendsCount;
		public string sessionKey;

		public SocialConnectResponse()
		{
		}

		public short getStatus()
		{
			return status;
		}

		public void setStatus(short status)
		{
			this.status = status;
		}

		public string getErrors()
		{
			return errors;
		}

		public void setErrors(string errors)
		{
			this.errors = errors;
		}

		public FriendProfileStructure[] getFriendProfileStructures()
		{
			return friendProfileStructures;
		}

		public void setFriendProfileStructures(FriendProfileStructure[] friendProfileStructures)
		{
			this.friendProfileStructures = friendProfileStructures;
		}

		public short getTotalFriendsCount()
		{
			return totalFriendsCount;
		}

		public void setTotalFriendsCount(short totalFriendsCount)
		{
			this.totalFriendsCount = totalFriendsCount;
		}

		public string getSessionKey()
		{
			return sessionKey;
		}

		public void setSessionKey(string sessionKey)
		{
			this.sessionKey = sessionKey;
		}

		public override string ToString()
		{
			// sessionKey is never printed: a non-null key shows as "***" and a null key as null.
			// totalFriendsCount is appended as a raw number.
			return "{\"COMMAND\": \"SocialConnectResponse\", " + "\"status\": " + BinarySerializeUtils.toString(status) + ", " + "\"errors\": " + BinarySerializeUtils.toString(errors) + ", " + "\"friendProfileStructures\": " + BinarySerializeUtils.arrayToString(friendProfileStructures) + ", " + "\"totalFriendsCount\": " + (totalFriendsCount) + ", " + "\"sessionKey\": " + (sessionKey == null ? "null" : "\"***\"") + "}";
		}
	}
}
