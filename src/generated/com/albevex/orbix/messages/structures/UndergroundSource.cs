/*
 * Describes one underground source by a byte sector index, a byte type and an int timeLeft,
 * exposed as public fields and as getter/setter pairs.
 */
namespace generated.com.albevex.orbix.messages.structures
{
	using Albevex.Serialization;


	public class UndergroundSource : BasicStructure
	{
		public byte sectorIndex;
		public byte type;
		public int timeLeft;

		public UndergroundSource()
		{
		}


		public byte getSectorIndex()
		{
			return sectorIndex;
		}

		public void setSectorIndex(byte sectorIndex)
		{
			this.sectorIndex = sectorIndex;
		}

		public byte getType()
		{
			return type;
		}

		public void setType(byte type)
		{
			this.type = type;
		}

		public int getTimeLeft()
		{
			return timeLeft;
		}

		public void setTimeLeft(int timeLeft)
		{
			this.timeLeft = timeLeft;
		}


		/// <summary>
		/// Produces the JSON-like text that UndergroundSourceBinarySerializer logs after a failed
		/// read.
		/// </summary>
		override public string ToString()
		{
			return "{\"sectorIndex\": " + sectorIndex + ", \"type\": " + type + ", \"timeLeft\": " + timeLeft + "}";
		}
	}
}
