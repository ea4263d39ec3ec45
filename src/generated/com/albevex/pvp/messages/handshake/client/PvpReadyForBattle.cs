/*
 * Command carrying only a battle id; ToString renders it as JSON-style text tagged with the
 * command name, which the serializer's error logging uses.
 */
using Albevex.Serialization;

namespace generated.com.albevex.pvp.messages.handshake.client
{
	public class PvpReadyForBattle : BasicCommand
	{
		public long battleId;
		public PvpReadyForBattle() {
		}

		public long getBattleId() {
			return this.battleId;
		}

		public void setBattleId(long battleId) {
			this.battleId = battleId;
		}

		public override string ToString() {
			return "{\"COMMAND\": \"PvpReadyForBattle\", \"battleId\": " + this.battleId + "}";
		}
	}
}
