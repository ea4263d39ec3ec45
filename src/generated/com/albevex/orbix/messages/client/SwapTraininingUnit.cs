/*
 * SwapTraininingUnit command holding layer and sectorId bytes plus startPosition and finalPosition
 * ints, with getters, setters and a JSON-like ToString.
 */
using Albevex.Serialization;

namespace generated.com.albevex.orbix.messages.client
{
	public class SwapTraininingUnit : BasicCommand
	{
		public byte layer;

		public byte sectorId;

		public int startPosition;

		public int finalPosition;

		public SwapTraininingUnit()
		{
		}

		public byte getLayer()
		{
			return this.layer;
		}

		public void setLayer(byte layer)
		{
			this.layer = layer;
		}

		public byte getSectorId()
		{
			return this.sectorId;
		}

		public void setSectorId(byte sectorId)
		{
			this.sectorId = sectorId;
		}

		public int getStartPosition()
		{
			return this.startPosition;
		}

		public void setStartPosition(int startPosition)
		{
			this.startPosition = startPosition;
		}

		public int getFinalPosition()
		{
			return this.finalPosition;
		}

		public void setFinalPosition(int finalPosition)
		{
			this.finalPosition = finalPosition;
		}

		public override string ToString()
		{
			// Built from an object array so the byte and int fields are boxed and rendered as
			// numbers; only layer goes through BinarySerializeUtils.toString.
			return string.Concat(new object[]
			{
				"{\"COMMAND\": \"SwapTraininingUnit\", \"layer\": ",
				BinarySerializeUtils.toString(this.layer),
				", \"sectorId\": ",
				this.sectorId,
				", \"startPosition\": ",
				this.startPosition,
				", \"finalPosition\": ",
				this.finalPosition,
				"}"
			});
		}
	}
}
