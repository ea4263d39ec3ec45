/*
 * Carries the end-of-battle data for one battle: the battle id, a short result code, a chest type
 * id, a cup count and a confirmed flag. PvpEndBattleBinarySerializer writes these public fields in
 * declaration order behind a header with command id 1021. The getters and setters only wrap the
 * fields.
 */
using Albevex.Serialization;
using Albevex.Ported.Netty;
using Albevex.Common;
using com=generated.com;

namespace generated.com.albevex.pvp.messages.battle.server
{
	public class PvpEndBattle : BasicCommand
	{
		public long battleId;
		public short battleResult;
		public int chestTypeId;
		public int cups;
		/// <summary>
		/// Sent as one byte, 0xFF for true and 0x00 for false. On reading, any nonzero byte means
		/// true.
		/// </summary>
		public bool confirmed;

		public PvpEndBattle()
		{
		}

		public long getBattleId()
		{
			return battleId;
		}

		public void setBattleId(long battleId)
		{
			this.battleId = battleId;
		}

		public short getBattleResult()
		{
			return battleResult;
		}

		public void setBattleResult(short battleResult)
		{
			this.battleResult = battleResult;
		}

		public int getChestTypeId()
		{
			return chestTypeId;
		}

		public void setChestTypeId(int chestTypeId)
		{
			this.chestTypeId = chestTypeId;
		}

		public int getCups()
		{
			return cups;
		}

		public void setCups(int cups)
		{
			this.cups = cups;
		}

		public bool isConfirmed()
		{
			return confirmed;
		}

		public void setConfirmed(bool confirmed)
		{
			this.confirmed = confirmed;
		}

		public override string ToString()
		{
			return "{\"COMMAND\": \"PvpEndBattle\", \"battleId\": " + battleId + ", \"battleResult\": " + BinarySerializeUtils.toString(battleResult) + ", \"chestTypeId\": " + chestTypeId + ", \"cups\": " + cups + ", \"confirmed\": " + confirmed + "}";
		}
	}
}
