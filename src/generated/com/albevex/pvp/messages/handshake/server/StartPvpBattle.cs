/*
 * Data object for the StartPvpBattle command, carrying a battle id, a session key string and a
 * one-byte player number; StartPvpBattleBinarySerializer writes them in that order under command
 * id 2001.
 */
using System;
using Albevex.Serialization;

namespace generated.com.albevex.pvp.messages.handshake.server
{
	
	
	
	
	
	public class StartPvpBattle : BasicCommand {
		public long battleId;
		
		/// <summary>
		/// Sent as a UTF string through BinarySerializeUtils.writeUTF; neither ToString nor the
		/// serializer's error log prints its value.
		/// </summary>
		public string sessionKey;
		
		public byte playerNum;

		#region Constructors

		
		public StartPvpBattle() {
		}

		#endregion

		#region Accessor methods
		public long getBattleId() {
			return this.battleId;
		}
		
		public void setBattleId(long battleId) {
			this.battleId = battleId;
		}
		
		public string getSessionKey() {
			return this.sessionKey;
		}
		
		public void setSessionKey(string sessionKey) {
			this.sessionKey = sessionKey;
		}
		
		public byte getPlayerNum() {
			return this.playerNum;
		}
		
		public void setPlayerNum(byte playerNum) {
			this.playerNum = playerNum;
		}
		
		#endregion

		#region Override methods
		/// <summary>
		/// Text for logs only; the session key is masked.
		/// </summary>
		public override string ToString() {
			String result = ((("{\"COMMAND\": \"StartPvpBattle\", \"battleId\": " + this.battleId) 
						+ (", \"sessionKey\": " + ((this.sessionKey == null ? "null" : "\"***\"") + (", \"playerNum\": " + (this.playerNum + "}"))))));
			return result;
		}
		#endregion
		
	}
}
