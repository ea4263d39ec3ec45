/*
 * Records the units trained in one storage, addressed by a byte layer and a byte sector id, as an
 * int array, with getter/setter pairs over the public fields.
 */
namespace generated.com.albevex.orbix.messages.structures
{
	using Albevex.Serialization;


	public class UnitsStorage : BasicStructure
	{
		public byte layer;
		public byte sectorId;
		/// <summary>
		/// May be null; the serializer writes null as an empty list, and a successful read gives
		/// back an empty array.
		/// </summary>
		public int[] trainedUnits;

		public UnitsStorage()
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

		public int[] getTrainedUnits()
		{
			return trainedUnits;
		}

		public void setTrainedUnits(int[] trainedUnits)
		{
			this.trainedUnits = trainedUnits;
		}


		override public string ToString()
		{
			return "{\"layer\": " + layer + ", \"sectorId\": " + sectorId + ", \"trainedUnits\": " + BinarySerializeUtils.arrayToString(trainedUnits) + "}";
		}
	}
}
