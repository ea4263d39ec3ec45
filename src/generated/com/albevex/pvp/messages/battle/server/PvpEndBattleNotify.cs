/*
 * Carries a battle id and a list of short result codes, with the meanings given on the result
 * field. PvpEndBattleNotifyBinarySerializer moves it with command id 1027.
 */
using Albevex.Serialization;
using Albevex.Ported.Netty;
using Albevex.Common;
using com=generated.com;

namespace generated.com.albevex.pvp.messages.battle.server
{
	public class PvpEndBattleNotify : BasicCommand
	{
		public long battleId;
		/// <summary>
		/// 0 - lose
		/// 1 - win
		/// -1 - unknown
		/// </summary>
		public short[] result;

		public PvpEndBattleNotify()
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

		public short[] getResult()
		{
			return result;
		}

		public void setResult(short[] result)
		{
			this.result = result;
		}

		public override string ToString()
		{
			return "{\"COMMAND\": \"PvpEndBattleNotify\", \"battleId\": " + battleId + ", \"result\": " + BinarySerializeUtils.arrayToString(result) + "}";
		}
	}
}
