using Albevex.Serialization;

namespace generated.com.albevex.orbix.messages.server
{
	/// <summary>
	/// Reply to Login (command 10001): the profile with its planet, login awards, attacks, clan
	/// invites, chat, inbox, chests, the session and auth keys, the battle state and daily items.
	/// </summary>
	public class EnterAccount : BasicEnterAccount
	{
		public generated.com.albevex.orbix.model.UserProfileStructure userProfileStructure;
		public generated.com.albevex.orbix.messages.structures.LoginAwardStructure[] loginAwards;
		public int serverTime;
		public generated.com.albevex.orbix.messages.structures.BattleInfo[] attacks;
		public generated.com.albevex.orbix.clan.structures.InviteStructure[] invites;
		public generated.com.albevex.orbix.messages.structures.ChatMessageItem[] chat;
		public generated.com.albevex.orbix.messages.structures.ChatMessageItem[] inbox;
		public generated.com.albevex.orbix.messages.structures.ChestHeader[] chests;
		public string sessionKey;
		public int endSeasonTime;
		public byte renameAct;
		public short battleState;
		public long battleId;
		public generated.com.albevex.orbix.model.DailyItemsStructure dailyItems;
		public string authKey;

		public override string getSessionKey()
		{
			return sessionKey;
		}

		/// <summary>
		/// The two keys show as "***", so logs built from this text do not hold them.
		/// </summary>
		public override string ToString()
		{
			return "{\"COMMAND\": \"EnterAccount\", " +
				"\"userProfileStructure\": " + BinarySerializeUtils.toString(userProfileStructure) + ", " +
				"\"loginAwards\": " + BinarySerializeUtils.arrayToString(loginAwards) + ", " +
				"\"serverTime\": " + serverTime + ", " +
				"\"attacks\": " + BinarySerializeUtils.arrayToString(attacks) + ", " +
				"\"invites\": " + BinarySerializeUtils.arrayToString(invites) + ", " +
				"\"chat\": " + BinarySerializeUtils.arrayToString(chat) + ", " +
				"\"inbox\": " + BinarySerializeUtils.arrayToString(inbox) + ", " +
				"\"chests\": " + BinarySerializeUtils.arrayToString(chests) + ", " +
				"\"sessionKey\": " + BinarySerializeUtils.toString(sessionKey != null ? "***" : null) + ", " +
				"\"endSeasonTime\": " + endSeasonTime + ", " +
				"\"renameAct\": " + renameAct + ", " +
				"\"battleState\": " + BinarySerializeUtils.toString((object)battleState) + ", " +
				"\"battleId\": " + battleId + ", " +
				"\"dailyItems\": " + BinarySerializeUtils.toString(dailyItems) + ", " +
				"\"authKey\": " + BinarySerializeUtils.toString(authKey != null ? "***" : null) + "}";
		}
	}
}
