/*
 * Holds one worker's position as a byte layer and a byte sector id, plus an int finishTime,
 * exposed as public fields and getter/setter pairs. ToString gives the JSON-like text that is
 * logged when deserializing a worker fails.
 */
namespace generated.com.albevex.orbix.messages.structures
{
	using Albevex.Serialization;


	public class Worker : BasicStructure
	{
		public byte layer;
		public byte sectorId;
		public int finishTime;

		public Worker()
		{
		}


		public byte getLayer()
		{
			return layer;
		}

		public void setLayer(byte layer)
		{
			this.layer = layer;
		}

		public byte getSectorId()
		{
			return sectorId;
		}

		public void setSectorId(byte sectorId)
		{
			this.sectorId = sectorId;
		}

		public int getFinishTime()
		{
			return finishTime;
		}

		public void setFinishTime(int finishTime)
		{
			this.finishTime = finishTime;
		}


		override public string ToString()
		{
			return "{\"layer\": " + layer + ", \"sectorId\": " + sectorId + ", \"finishTime\": " + finishTime + "}";
		}
	}
}
