/*
 * Command 1009 pairing a 64-bit battle id with one nested PvpBattleStatusStructure, written and
 * read by PvpBattleStatusBinarySerializer; the class itself only stores and prints the two values.
 */
using System;
using Albevex.Serialization;
using Albevex.Ported.Netty;
using Albevex.Common;

namespace generated.com.albevex.pvp.messages.battle.client
{
	public class PvpBattleStatus : BasicCommand {
		public System.Int64 battleId;
		public PvpBattleStatusStructure battleStatusStructure;

		public PvpBattleStatus() {
		}

		public System.Int64 getBattleId() {
			return battleId;
		}

		public void setBattleId(System.Int64 battleId) {
			this.battleId = battleId;
		}

		public PvpBattleStatusStructure getBattleStatusStructure() {
			return battleStatusStructure;
		}

		public void setBattleStatusStructure(PvpBattleStatusStructure battleStatusStructure) {
			this.battleStatusStructure = battleStatusStructure;
		}

		public override System.String ToString() {			
			// The nested structure is formatted by BinarySerializeUtils.toString, and the
			// deserializer logs this text on failure.
			return "{\"COMMAND\": \"PvpBattleStatus\", \"battleId\": " + battleId + ", \"battleStatusStructure\": " + BinarySerializeUtils.toString(battleStatusStructure) + "}";
		}
	}
}
