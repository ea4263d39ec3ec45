/*
 * Keeps just the three leading ints of a chest, chestTypeId, townhallLevel and openFinishTime, as
 * public fields with get/set pairs. These match the first three fields that ChestBinarySerializer
 * writes for a full Chest. ToString renders them as JSON-shaped text.
 */
using Albevex.Serialization;
namespace generated.com.albevex.orbix.messages.structures
{
	public class ChestHeader : BasicStructure
	{
		public  int chestTypeId;
		public  int townhallLevel;
		public  int openFinishTime;

		public int getChestTypeId()
		{
			return this.chestTypeId;
		}

		public void  setChestTypeId(int chestTypeId)
		{
			this.chestTypeId = chestTypeId;
		}

		public int getTownhallLevel()
		{
			return this.townhallLevel;
		}

		public void  setTownhallLevel(int townhallLevel)
		{
			this.townhallLevel = townhallLevel;
		}

		public int getOpenFinishTime()
		{
			return this.openFinishTime;
		}

		public void  setOpenFinishTime(int openFinishTime)
		{
			this.openFinishTime = openFinishTime;
		}

        public override string ToString()
        {
            return "{\"chestTypeId\": " + this.chestTypeId + ", \"townhallLevel\": " + this.townhallLevel + ", \"openFinishTime\": " + this.openFinishTime + "}";
        }
	}
}
