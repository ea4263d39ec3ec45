/*
 * Holds one battle-tacts command: a battle type and id, participant profiles, an int seed, a list
 * of short mining-camp values and a list of tacts, each of which holds its own PvP actions.
 * PvpBattleTactsBinarySerializer writes and reads these public fields in a fixed order, and the
 * getters and setters only wrap them.
 */
using Albevex.Serialization;
using Albevex.Ported.Netty;
using Albevex.Common;
using com=generated.com;

namespace generated.com.albevex.pvp.messages.battle.server
{
	public class PvpBattleTacts : BasicCommand
	{
		public short battleType;
		public long battleId;
		public com.albevex.pvp.model.PvpProfileStructure[] participants;
		public int seed;
		public short[] miningCamps;
		/// <summary>
		/// Each tact element carries its own action array. A null array here is sent as an empty
		/// list and comes back as an empty array, not as null.
		/// </summary>
		public PvpTactStructure[] tacts;

		public PvpBattleTacts()
		{
		}

		public short getBattleType()
		{
			return battleType;
		}

		public void setBattleType(short battleType)
		{
			this.battleType = battleType;
		}

		public long getBattleId()
		{
			return battleId;
		}

		public void setBattleId(long battleId)
		{
			this.battleId = battleId;
		}

		public com.albevex.pvp.model.PvpProfileStructure[] getParticipants()
		{
			return participants;
		}

		public void setParticipants(com.albevex.pvp.model.PvpProfileStructure[] participants)
		{
			this.participants = participants;
		}

		public int getSeed()
		{
			return seed;
		}

		public void setSeed(int seed)
		{
			this.seed = seed;
		}

		public short[] getMiningCamps()
		{
			return miningCamps;
		}

		public void setMiningCamps(short[] miningCamps)
		{
			this.miningCamps = miningCamps;
		}

		public PvpTactStructure[] getTacts()
		{
			return tacts;
		}

		public void setTacts(PvpTactStructure[] tacts)
		{
			this.tacts = tacts;
		}

		/// <summary>
		/// Builds JSON-like text for logs, with arrays passed through
		/// BinarySerializeUtils.arrayToString. The serializer logs this text as "self" when reading
		/// fails.
		/// </summary>
		public override string ToString()
		{
			return "{\"COMMAND\": \"PvpBattleTacts\", \"battleType\": " + BinarySerializeUtils.toString(battleType) + ", \"battleId\": " + battleId + ", \"participants\": " + BinarySerializeUtils.arrayToString(participants) + ", \"seed\": " + seed + ", \"miningCamps\": " + BinarySerializeUtils.arrayToString(miningCamps) + ", \"tacts\": " + BinarySerializeUtils.arrayToString(tacts) + "}";
		}
	}
}
