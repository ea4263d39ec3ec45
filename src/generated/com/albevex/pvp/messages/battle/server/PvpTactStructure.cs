/*
 * A bare structure holding the PvP actions of one tact, used for each element of
 * PvpBattleTacts.tacts. Unlike PvpTact, it has no battle id, tact number or header of its own.
 */
using Albevex.Serialization;
using Albevex.Ported.Netty;
using Albevex.Common;
using com=generated.com;

namespace generated.com.albevex.pvp.messages.battle.server
{
	public class PvpTactStructure : BasicStructure
	{
		public com.albevex.pvp.messages.battle.client.PvpActionStructure[] pvpActions;

		public PvpTactStructure()
		{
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
			return "{\"pvpActions\": " + BinarySerializeUtils.arrayToString(pvpActions) + "}";
		}
	}
}
