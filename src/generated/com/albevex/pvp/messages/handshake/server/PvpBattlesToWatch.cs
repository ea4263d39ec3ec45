/*
 * Server reply listing battles that can be watched, as an array of BattleToWatchStructure.
 * PvpBattlesToWatchBinarySerializer encodes it, and ToString renders the array through
 * BinarySerializeUtils.arrayToString for logging.
 */
using Albevex.Serialization;
using generated.com.albevex.pvp.model;

namespace generated.com.albevex.pvp.messages.handshake.server
{
	public class PvpBattlesToWatch : BasicCommand
	{
		public BattleToWatchStructure[] battlesToWatch;
		public PvpBattlesToWatch() {
		}

		public BattleToWatchStructure[] getBattlesToWatch() {
			return this.battlesToWatch;
		}

		public void setBattlesToWatch(BattleToWatchStructure[] battlesToWatch) {
			this.battlesToWatch = battlesToWatch;
		}

		public override string ToString() {
			return "{\"COMMAND\": \"PvpBattlesToWatch\", \"battlesToWatch\": " + BinarySerializeUtils.arrayToString((object[])this.battlesToWatch) + "}";
		}
	}
}
