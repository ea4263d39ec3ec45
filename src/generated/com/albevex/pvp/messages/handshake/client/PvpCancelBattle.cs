/*
 * Carries a battle id and a short error code. PvpCancelBattleBinarySerializer sends both fields
 * with command id 1004, and the getters and setters just wrap them.
 */
using Albevex.Serialization;
using Albevex.Ported.Netty;
using Albevex.Common;
using com=generated.com;

namespace generated.com.albevex.pvp.messages.handshake.client
{
	public class PvpCancelBattle : BasicCommand
	{
		public long battleId;
		public short error;

		public PvpCancelBattle()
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

		public short getError()
		{
			return error;
		}

		public void setError(short error)
		{
			this.error = error;
		}

		public override string ToString()
		{
			return "{\"COMMAND\": \"PvpCancelBattle\", \"battleId\": " + battleId + ", \"error\": " + error + "}";
		}
	}
}
