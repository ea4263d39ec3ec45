/*
 * Server message describing a created battle: its type and id, the participants, a seed and a list
 * of mining camp values. The getters and setters wrap the public fields, and
 * PvpBattleCreatedBinarySerializer encodes them.
 */
using Albevex.Serialization;
using generated.com.albevex.pvp.model;

namespace generated.com.albevex.pvp.messages.handshake.server
{
	public class PvpBattleCreated : BasicCommand
	{
		public short battleType;
		public long battleId;
		/// <summary>
		/// Sent as an unsigned 16-bit count, then a marker short and a structure for each entry. A
		/// null array is sent as count 0 and comes back as an empty array, not null.
		/// </summary>
		public PvpProfileStructure[] participants;
		public int seed;
		/// <summary>
		/// Sent as an unsigned 16-bit count followed by one short per camp. For example, {5, 7}
		/// takes 2 + 2 + 2 = 6 bytes, and null comes back as an empty array.
		/// </summary>
		public short[] miningCamps;
		public PvpBattleCreated() {
		}

		public short getBattleType() {
			return this.battleType;
		}

		public void setBattleType(short battleType) {
			this.battleType = battleType;
		}

		public long getBattleId() {
			return this.battleId;
		}

		public void setBattleId(long battleId) {
			this.battleId = battleId;
		}

		public PvpProfileStructure[] getParticipants() {
			return this.participants;
		}

		public void setParticipants(PvpProfileStructure[] participants) {
			this.participants = participants;
		}

		public int getSeed() {
			return this.seed;
		}

		public void setSeed(int seed) {
			this.seed = seed;
		}

		public short[] getMiningCamps() {
			return this.miningCamps;
		}

		public void setMiningCamps(short[] miningCamps) {
			this.miningCamps = miningCamps;
		}

		public override string ToString() {
			// The arrays are rendered through BinarySerializeUtils.arrayToString; participants is
			// cast to object[] to pick that overload.
			return "{\"COMMAND\": \"PvpBattleCreated\", \"battleType\": " + BinarySerializeUtils.toString((object)this.battleType) + ", \"battleId\": " + this.battleId + ", \"participants\": " + BinarySerializeUtils.arrayToString((object[])this.participants) + ", \"seed\": " + this.seed + ", \"miningCamps\": " + BinarySerializeUtils.arrayToString(this.miningCamps) + "}";
		}
	}
}
