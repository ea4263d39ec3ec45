/*
 * Command object for a reconnect request, made of public fields that each have a getter and
 * setter. PvpReconnectRequestBinarySerializer fills and reads it field by field, and the wire
 * order is set there, not by declaration order here.
 */
using Albevex.Serialization;

namespace generated.com.albevex.pvp.messages.handshake.client
{
	public class PvpReconnectRequest : BasicCommand
	{
		public int profileId;
		public string uid;
		public byte platformId;
		public string mainSessionKey;
		public short mainServerId;
		public long battleId;
		public PvpReconnectRequest() {
		}

		public int getProfileId() {
			return this.profileId;
		}

		public void setProfileId(int profileId) {
			this.profileId = profileId;
		}

		public string getUid() {
			return this.uid;
		}

		public void setUid(string uid) {
			this.uid = uid;
		}

		public byte getPlatformId() {
			return this.platformId;
		}

		public void setPlatformId(byte platformId) {
			this.platformId = platformId;
		}

		public string getMainSessionKey() {
			return this.mainSessionKey;
		}

		public void setMainSessionKey(string mainSessionKey) {
			this.mainSessionKey = mainSessionKey;
		}

		public short getMainServerId() {
			return this.mainServerId;
		}

		public void setMainServerId(short mainServerId) {
			this.mainServerId = mainServerId;
		}

		public long getBattleId() {
			return this.battleId;
		}

		public void setBattleId(long battleId) {
			this.battleId = battleId;
		}

		/// <summary>
		/// Builds JSON-like text for log lines. The two strings go through
		/// BinarySerializeUtils.toString and the numbers are appended directly, so a new field
		/// appears here only if it is added by hand.
		/// </summary>
		public override string ToString() {
			return "{\"COMMAND\": \"PvpReconnectRequest\", \"profileId\": " + this.profileId + ", \"uid\": " + BinarySerializeUtils.toString(this.uid) + ", \"platformId\": " + this.platformId + ", \"mainSessionKey\": " + BinarySerializeUtils.toString(this.mainSessionKey) + ", \"mainServerId\": " + this.mainServerId + ", \"battleId\": " + this.battleId + "}";
		}
	}
}
