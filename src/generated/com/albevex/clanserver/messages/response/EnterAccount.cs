/*
 * Answer to entering an account. It bundles a service result, a session key, the player's ClanTO,
 * chat messages, news board entries and an int troopsRequestTime. Every field has a plain getter
 * and setter. ToString produces a JSON-like string for logs that hides the session key's value.
 */
namespace generated.com.albevex.clanserver.messages.response {
	using System;
	using Albevex.Serialization;
	
	public class EnterAccount : BasicCommand {
		public short serviceResult;
		
		/// <summary>
		/// When this is set, ToString prints "***" in its place; when it is null, ToString prints
		/// null, so the key itself never reaches the string.
		/// </summary>
		public String sessionKey = null;
		
		public generated.com.albevex.clanserver.messages.structures.ClanTO clan = null;
		
		/// <summary>
		/// A null array is written as an empty list. After deserialization this is an empty array
		/// rather than null.
		/// </summary>
		public generated.com.albevex.clanserver.messages.structures.ChatMessageTO[] chat = null;
		
		/// <summary>
		/// Follows the same null and empty handling as chat.
		/// </summary>
		public generated.com.albevex.clanserver.messages.structures.NewsTO[] newsBoard = null;
		
		/// <summary>
		/// Sent as a 4-byte int after both arrays.
		/// </summary>
		public int troopsRequestTime;
		
		public EnterAccount() {
		}
		
		public short getServiceResult() {
			return serviceResult;
		}
		
		public void setServiceResult(short serviceResult) {
			this.serviceResult = serviceResult;
		}
		
		public String getSessionKey() {
			return sessionKey;
		}
		
		public void setSessionKey(String sessionKey) {
			this.sessionKey = sessionKey;
		}
		
		public generated.com.albevex.clanserver.messages.structures.ClanTO getClan() {
			return clan;
		}
		
		public void setClan(generated.com.albevex.clanserver.messages.structures.ClanTO clan) {
			this.clan = clan;
		}
		
		public generated.com.albevex.clanserver.messages.structures.ChatMessageTO[] getChat() {
			return chat;
		}
		
		public void setChat(generated.com.albevex.clanserver.messages.structures.ChatMessageTO[] chat) {
			this.chat = chat;
		}
		
		public generated.com.albevex.clanserver.messages.structures.NewsTO[] getNewsBoard() {
			return newsBoard;
		}
		
		public void setNewsBoard(generated.com.albevex.clanserver.messages.structures.NewsTO[] newsBoard) {
			this.newsBoard = newsBoard;
		}
		
		public int getTroopsRequestTime() {
			return troopsRequestTime;
		}
		
		public void setTroopsRequestTime(int troopsRequestTime) {
			this.troopsRequestTime = troopsRequestTime;
		}
		
		override public String ToString() {
			// Arrays go through BinarySerializeUtils.arrayToString, and the nested clan goes
			// through toString.
			return "{\"COMMAND\": \"" + "EnterAccount" + "\", \"serviceResult\": " + BinarySerializeUtils.toString(serviceResult) + ", \"sessionKey\": " + (sessionKey == null ? "null" : "\"***\"") + ", \"clan\": "+ BinarySerializeUtils.toString(clan) + ", \"chat\": "+ BinarySerializeUtils.arrayToString(chat) + ", \"newsBoard\": "+ BinarySerializeUtils.arrayToString(newsBoard) + ", \"troopsRequestTime\": "+ troopsRequestTime + "}";
		}
	}
}
