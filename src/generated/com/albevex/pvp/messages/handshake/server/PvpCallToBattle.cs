/*
 * Server message calling a profile to a battle. It holds the profile id, battle type, battle id
 * and participant structures as public fields with getters and setters.
 */
using Albevex.Serialization;
using generated.com.albevex.pvp.model;

namespace generated.com.albevex.pvp.messages.handshake.server
{
	public class PvpCallToBattle : BasicCommand
	{
		public int profileId;
		public short battleType;
		public long battleId;
		public PvpProfileStructure[] participants;
		public PvpCallToBattle() {
		}

		public int getProfileId() {
			return this.profileId;
		}

		public void setProfileId(int profileId) {
			this.profileId = profileId;
		}

		public short getBattleType() {
			return this.battleType;
		}

		public void setBattleType(short battleType) {
			this.battleType = battleType;
		}

		public long getBattleId() {
			return this.battleId;
		}

		public void setBattleId(long battleId) {
			this.battleId = battleId;
		}

		public PvpProfileStructure[] getParticipants() {
			return this.participants;
		}

		public void setParticipants(PvpProfileStructure[] participants) {
			this.participants = participants;
		}

		public override string ToString() {
			// JSON-like text for logging. battleType is boxed for BinarySerializeUtils.toString,
			// and participants is cast to object[] for arrayToString.
			return "{\"COMMAND\": \"PvpCallToBattle\", \"profileId\": " + this.profileId + ", \"battleType\": " + BinarySerializeUtils.toString((object)this.battleType) + ", \"battleId\": " + this.battleId + ", \"participants\": " + BinarySerializeUtils.arrayToString((object[])this.participants) + "}";
		}
	}
}
