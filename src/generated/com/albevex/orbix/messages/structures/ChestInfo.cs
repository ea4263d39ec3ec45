/*
 * Ties an int chestId and a short chestStatus to a layer and sectorId byte pair, each as a public
 * field with a get/set pair. ToString prints all four numbers in JSON-shaped text, which
 * ChestInfoBinarySerializer logs when a read fails.
 */
using Albevex.Serialization;
namespace generated.com.albevex.orbix.messages.structures
{
	public class ChestInfo : BasicStructure
	{
		public  byte layer;
		public  byte sectorId;
		public  int chestId;
		public  short chestStatus;

		public byte getLayer()
		{
			return this.layer;
		}

		public void  setLayer(byte layer)
		{
			this.layer = layer;
		}

		public byte getSectorId()
		{
			return this.sectorId;
		}

		public void  setSectorId(byte sectorId)
		{
			this.sectorId = sectorId;
		}

		public int getChestId()
		{
			return this.chestId;
		}

		public void  setChestId(int chestId)
		{
			this.chestId = chestId;
		}

		public short getChestStatus()
		{
			return this.chestStatus;
		}

		public void  setChestStatus(short chestStatus)
		{
			this.chestStatus = chestStatus;
		}

        public override string ToString()
        {
            return "{\"layer\": " + this.layer + ", \"sectorId\": " + this.sectorId + ", \"chestId\": " + this.chestId + ", \"chestStatus\": " + this.chestStatus + "}";
        }
	}
}
