/*
 * Command 1007 pairing a 64-bit battle id with one nested PvpActionStructure, which
 * PvpActionBinarySerializer writes and reads; the nested value is held by reference.
 */
using System;
using Albevex.Serialization;
using Albevex.Ported.Netty;
using Albevex.Common;

namespace generated.com.albevex.pvp.messages.battle.client
{
	public class PvpAction : BasicCommand {
		public System.Int64 battleId;
		public PvpActionStructure actionStructure;

		public PvpAction() {
		}

		public System.Int64 getBattleId() {
			return battleId;
		}

		public void setBattleId(System.Int64 battleId) {
			this.battleId = battleId;
		}

		public PvpActionStructure getActionStructure() {
			return actionStructure;
		}

		public void setActionStructure(PvpActionStructure actionStructure) {
			this.actionStructure = actionStructure;
		}

		public override System.String ToString() {			
			// The nested structure is formatted by BinarySerializeUtils.toString, so a null
			// actionStructure is passed to that helper rather than dereferenced here.
			return "{\"COMMAND\": \"PvpAction\", \"battleId\": " + battleId + ", \"actionStructure\": " + BinarySerializeUtils.toString(actionStructure) + "}";
		}
	}
}
