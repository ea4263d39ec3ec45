/*
 * Server message reporting that a battle could not be created for a participant. It carries the
 * battle id, the participant id, a platform byte, a result code and a parameter string, each
 * exposed through a getter and setter.
 */
using Albevex.Serialization;

namespace generated.com.albevex.pvp.messages.handshake.server
{
	public class PvpBattleCreationFailure : BasicCommand
	{
		public long battleId;
		public int participant;
		public byte platformId;
		/// <summary>
		/// Written and read as a plain 16-bit value; ToString boxes it and passes it to
		/// BinarySerializeUtils.toString.
		/// </summary>
		public short callToBattleResult;
		/// <summary>
		/// The only variable-length field; the serializer writes it last using writeUTF.
		/// </summary>
		public string paramsSet;
		public PvpBattleCreationFailure() {
		}

		public long getBattleId() {
			return this.battleId;
		}

		public void setBattleId(long battleId) {
			this.battleId = battleId;
		}

		public int getParticipant() {
			return this.participant;
		}

		public void setParticipant(int participant) {
			this.participant = participant;
		}

		public byte getPlatformId() {
			return this.platformId;
		}

		public void setPlatformId(byte platformId) {
			this.platformId = platformId;
		}

		public short getCallToBattleResult() {
			return this.callToBattleResult;
		}

		public void setCallToBattleResult(short callToBattleResult) {
			this.callToBattleResult = callToBattleResult;
		}

		public string getParamsSet() {
			return this.paramsSet;
		}

		public void setParamsSet(string paramsSet) {
			this.paramsSet = paramsSet;
		}

		public override string ToString() {
			return "{\"COMMAND\": \"PvpBattleCreationFailure\", \"battleId\": " + this.battleId + ", \"participant\": " + this.participant + ", \"platformId\": " + this.platformId + ", \"callToBattleResult\": " + BinarySerializeUtils.toString((object)this.callToBattleResult) + ", \"paramsSet\": " + BinarySerializeUtils.toString(this.paramsSet) + "}";
		}
	}
}
