/*
 * Command a client sends to decline a battle offer: the identity and session fields, the battle id
 * and a flag for whether the rejection was manual. PvpRejectBattleOfferBinarySerializer encodes
 * it.
 */
using Albevex.Serialization;

namespace generated.com.albevex.pvp.messages.handshake.client
{
	public class PvpRejectBattleOffer : BasicCommand
	{
		public int profileId;
		public string uid;
		public byte platformId;
		public string mainSessionKey;
		public short mainServerId;
		/// <summary>
		/// Held as a long, but the serializer sends only its low 32 bits and reads them back as
		/// unsigned, so only values from 0 to 4294967295 come back unchanged.
		/// </summary>
		public long battleId;
		/// <summary>
		/// Goes on the wire as a single byte, 0xFF for true and 0 for false; any nonzero byte reads
		/// back as true.
		/// </summary>
		public bool manual;
		public PvpRejectBattleOffer() {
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

		public bool isManual() {
			return this.manual;
		}

		public void setManual(bool manual) {
			this.manual = manual;
		}

		/// <summary>
		/// Text form for logging; strings go through BinarySerializeUtils.toString, while the bool
		/// is appended with C#'s own formatting, so it prints as True or False.
		/// </summary>
		public override string ToString() {
			return "{\"COMMAND\": \"PvpRejectBattleOffer\", \"profileId\": " + this.profileId + ", \"uid\": " + BinarySerializeUtils.toString(this.uid) + ", \"platformId\": " + this.platformId + ", \"mainSessionKey\": " + BinarySerializeUtils.toString(this.mainSessionKey) + ", \"mainServerId\": " + this.mainServerId + ", \"battleId\": " + this.battleId + ", \"manual\": " + this.manual + "}";
		}
	}
}
