/*
 * A nested block holding a single byte player number and a byte array of actions, written by
 * PvpActionStructureBinarySerializer with no header of its own.
 */
using System;
using Albevex.Serialization;

namespace generated.com.albevex.pvp.messages.battle.client
{
	public class PvpActionStructure : BasicStructure {
		public System.Byte playerNum;
		/// <summary>
		/// A null array is written as length 0 and read back as an empty array.
		/// </summary>
		public System.Byte[] actions;

		public PvpActionStructure() {
		}

		public System.Byte getPlayerNum() {
			return playerNum;
		}

		public void setPlayerNum(System.Byte playerNum) {
			this.playerNum = playerNum;
		}

		public System.Byte[] getActions() {
			return actions;
		}

		public void setActions(System.Byte[] actions) {
			this.actions = actions;
		}

		public override System.String ToString() {			
			return "{\"playerNum\": " + playerNum + ", \"actions\": " + BinarySerializeUtils.arrayToString((byte[])actions) + "}";
		}
	}
}
