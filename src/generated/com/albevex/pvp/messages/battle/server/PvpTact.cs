/*
 * Holds one tact of a battle: the battle id, an int tact number and the PvP actions of that tact.
 * PvpTactBinarySerializer sends it with command id 1008 and writes each action through the
 * structure serializer for PvpActionStructure.
 */
using Albevex.Serialization;
using Albevex.Ported.Netty;
using Albevex.Common;
using com=generated.com;

namespace generated.com.albevex.pvp.messages.battle.server
{
	public class PvpTact : BasicCommand
	{
		public long battleId;
		public int tactNum;
		/// <summary>
		/// A null array is sent as an empty list and is read back as an empty array.
		/// </summary>
		public com.albevex.pvp.messages.battle.client.PvpActionStructure[] pvpActions;

		public PvpTact()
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

		public int getTactNum()
		{
			return tactNum;
		}

		public void setTactNum(int tactNum)
		{
			this.tactNum = tactNum;
		}

		public com.albevex.pvp.messages.battle.client.PvpActionStructure[] getPvpActions()
		{
			return pvpActions;
		}

		public void setPvpActions(com.albevex.pvp.messages.battle.client.PvpActionStructure[] pvpActions)
		{
			this.pvpActions = pvpActions;
		}

		public override string ToString()
		{
			return "{\"COMMAND\": \"PvpTact\", \"battleId\": " + battleId + ", \"tactNum\": " + tactNum + ", \"pvpActions\": " + BinarySerializeUtils.arrayToString(pvpActions) + "}";
		}
	}
}
