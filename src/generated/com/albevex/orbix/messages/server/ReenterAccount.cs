/*
 * Holds one large server message that combines a user profile, several arrays of structures,
 * timing values, battle state and id, daily items and two keys. Every field is public, and each
 * get/set pair reads or assigns its field directly, with no validation or copying. ToString joins
 * every field into JSON-like text for logs and hides the two key values.
 */
using Albevex.Serialization;

namespace generated.com.albevex.orbix.messages.server
{
	public class ReenterAccount : BasicCommand

	{

		public generated.com.albevex.orbix.model.UserProfileStructure userProfileStructure;
		/// <summary>
		/// Arrays are kept by reference: setters store the caller's array and getters return the
		/// same one, so later edits through either side show up here.
		/// </summary>
		public generated.com.albevex.orbix.messages.structures.LoginAwardStructure[] loginAwards;
		/// <summary>
		/// A plain int; ToString appends it as a bare decimal number.
		/// </summary>
		public int serverTime;
		public generated.com.albevex.orbix.messages.structures.BattleInfo[] attacks;
		public generated.com.albevex.orbix.clan.structures.InviteStructure[] invites;
		/// <summary>
		/// Chat and inbox share the ChatMessageItem type but are separate arrays, and each can be
		/// null or empty independently.
		/// </summary>
		public generated.com.albevex.orbix.messages.structures.ChatMessageItem[] chat;
		public generated.com.albevex.orbix.messages.structures.ChatMessageItem[] inbox;
		public generated.com.albevex.orbix.messages.structures.ChestHeader[] chests;
		/// <summary>
		/// ToString masks sessionKey and authKey, so no log line built from this object contains
		/// either key.
		/// </summary>
		public string sessionKey;
		public int endSeasonTime;
		/// <summary>
		/// Typed as a single byte, so values range from 0 to 255, and string concatenation in
		/// ToString prints the number rather than a character.
		/// </summary>
		public byte renameAct;
		/// <summary>
		/// ToString formats this field through BinarySerializeUtils.toString on the boxed short,
		/// not by plain concatenation as with the int fields.
		/// </summary>
		public short battleState;
		public long battleId;
		public generated.com.albevex.orbix.model.DailyItemsStructure dailyItems;
		/// <summary>
		/// Only ToString hides this value; getAuthKey returns it unchanged.
		/// </summary>
		public string authKey;
		public ReenterAccount()
		{
		}
		public generated.com.albevex.orbix.model.UserProfileStructure getUserProfileStructure()
		{
			return userProfileStructure;
		}
		public void setUserProfileStructure(generated.com.albevex.orbix.model.UserProfileStructure userProfileStructure)
		{
			this.userProfileStructure = userProfileStructure;
		}
		public generated.com.albevex.orbix.messages.structures.LoginAwardStructure[] getLoginAwards()
		{
			return loginAwards;
		}
		/// <summary>
		/// The array is assigned as given: a null argument makes the field null, and no elements
		/// are copied or checked.
		/// </summary>
		public void setLoginAwards(generated.com.albevex.orbix.messages.structures.LoginAwardStructure[] loginAwards)
		{
			this.loginAwards = loginAwards;
		}
		public int getServerTime()
		{
			return serverTime;
		}
		public void setServerTime(int serverTime)
		{
			this.serverTime = serverTime;
		}
		public generated.com.albevex.orbix.messages.structures.BattleInfo[] getAttacks()
		{
			return attacks;
		}
		public void setAttacks(generated.com.albevex.orbix.messages.structures.BattleInfo[] attacks)
		{
			this.attacks = attacks;
		}
		public generated.com.albevex.orbix.clan.structures.InviteStructure[] getInvites()
		{
			return invites;
		}
		public void setInvites(generated.com.albevex.orbix.clan.structures.InviteStructure[] invites)
		{
			this.invites = invites;
		}
		public generated.com.albevex.orbix.messages.structures.ChatMessageItem[] getChat()
		{
			return chat;
		}
		public void setChat(generated.com.albevex.orbix.messages.structures.ChatMessageItem[] chat)
		{
			this.chat = chat;
		}
		public generated.com.albevex.orbix.messages.structures.ChatMessageItem[] getInbox()
		{
			return inbox;
		}
		public void setInbox(generated.com.albevex.orbix.messages.structures.ChatMessageItem[] inbox)
		{
			this.inbox = inbox;
		}
		public generated.com.albevex.orbix.messages.structures.ChestHeader[] getChests()
		{
			return chests;
		}
		public void setChests(generated.com.albevex.orbix.messages.structures.ChestHeader[] chests)
		{
			this.chests = chests;
		}
		public string getSessionKey()
		{
			return sessionKey;
		}
		/// <summary>
		/// The key is stored as passed, and getSessionKey returns the raw value; only the text from
		/// ToString is masked.
		/// </summary>
		public void setSessionKey(string sessionKey)
		{
			this.sessionKey = sessionKey;
		}
		public int getEndSeasonTime()
		{
			return endSeasonTime;
		}
		public void setEndSeasonTime(int endSeasonTime)
		{
			this.endSeasonTime = endSeasonTime;
		}
		public byte getRenameAct()
		{
			return renameAct;
		}
		public void setRenameAct(byte renameAct)
		{
			this.renameAct = renameAct;
		}
		public short getBattleState()
		{
			return battleState;
		}
		public void setBattleState(short battleState)
		{
			this.battleState = battleState;
		}
		public long getBattleId()
		{
			return battleId;
		}
		public void setBattleId(long battleId)
		{
			this.battleId = battleId;
		}
		public generated.com.albevex.orbix.model.DailyItemsStructure getDailyItems()
		{
			return dailyItems;
		}
		public void setDailyItems(generated.com.albevex.orbix.model.DailyItemsStructure dailyItems)
		{
			this.dailyItems = dailyItems;
		}
		public string getAuthKey()
		{
			return authKey;
		}
		public void setAuthKey(string authKey)
		{
			this.authKey = authKey;
		}
		/// <summary>
		/// Builds the text by hand in field declaration order. Arrays go through arrayToString,
		/// nested structures through toString, and ints and longs are concatenated directly. A
		/// field added to the class must also be added here to appear in logs.
		/// </summary>
		public override string ToString()
		{
			return "{\"COMMAND\": \"ReenterAccount\", " +
				"\"userProfileStructure\": " + BinarySerializeUtils.toString(userProfileStructure) + ", " +
				"\"loginAwards\": " + BinarySerializeUtils.arrayToString(loginAwards) + ", " +
				"\"serverTime\": " + serverTime + ", " +
				"\"attacks\": " + BinarySerializeUtils.arrayToString(attacks) + ", " +
				"\"invites\": " + BinarySerializeUtils.arrayToString(invites) + ", " +
				"\"chat\": " + BinarySerializeUtils.arrayToString(chat) + ", " +
				"\"inbox\": " + BinarySerializeUtils.arrayToString(inbox) + ", " +
				"\"chests\": " + BinarySerializeUtils.arrayToString(chests) + ", " +
				"\"sessionKey\": " + (sessionKey == null ? "null" : "\"***\"") + ", " +
				"\"endSeasonTime\": " + endSeasonTime + ", " +
				"\"renameAct\": " + renameAct + ", " +
				"\"battleState\": " + BinarySerializeUtils.toString((object)battleState) + ", " +
				"\"battleId\": " + battleId + ", " +
				"\"dailyItems\": " + BinarySerializeUtils.toString(dailyItems) + ", " +
				"\"authKey\": " + (authKey == null ? "null" : "\"***\"") + "}";
		}
	}

}
