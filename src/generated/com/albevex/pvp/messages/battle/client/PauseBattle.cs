/*
 * Command 1029 carrying only a 64-bit battle id, which PauseBattleBinarySerializer writes and
 * reads.
 */
using System;
using Albevex.Serialization;
using Albevex.Ported.Netty;
using Albevex.Common;

namespace generated.com.albevex.pvp.messages.battle.client
{
	public class PauseBattle : BasicCommand {
		public System.Int64 battleId;

		public PauseBattle() {
		}

		public System.Int64 getBattleId() {
			return battleId;
		}

		public void setBattleId(System.Int64 battleId) {
			this.battleId = battleId;
		}

		public override System.String ToString() {			
			return "{\"COMMAND\": \"PauseBattle\", \"battleId\": " + battleId + "}";
		}
	}
}
