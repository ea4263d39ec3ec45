/*
 * Holds a mission id and a chest id as two public ints with get/set pairs, plus a JSON-like
 * ToString that prints both numbers.
 */
using Albevex.Serialization;
using Albevex.Common;
using Albevex.Ported.Netty;

namespace generated.com.albevex.orbix.messages.client
{
	public partial class OpenMissionChest : BasicCommand
	{
		/// <summary>
		/// The accessors read and write these fields directly, with no checks.
		/// </summary>
		public int missionId;
		public int chestId;

		public OpenMissionChest(){}

		public int getMissionId()
		{
			return missionId;
		}

		public void setMissionId(int missionId)
		{
			this.missionId = missionId;
		}
		public int getChestId()
		{
			return chestId;
		}

		public void setChestId(int chestId)
		{
			this.chestId = chestId;
		}

		public override string ToString()
		{
			return "{\"COMMAND\": \"OpenMissionChest\", "
				+ "\"missionId\": " + missionId + ", "
				+ "\"chestId\": " + chestId
				+ "}";
		}
	}
}
