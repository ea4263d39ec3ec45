/*
 * UpgradeBuilding command identifying a target by two bytes, layer and sectorId, with getters,
 * setters and a JSON-like ToString.
 */
using Albevex.Serialization;

namespace generated.com.albevex.orbix.messages.client
{
	public class UpgradeBuilding : BasicCommand
	{
		public byte layer;

		public byte sectorId;

		public UpgradeBuilding()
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

		public override string ToString()
		{
			// layer is formatted by BinarySerializeUtils.toString and sectorId by its own
			// ToString.
			return string.Concat(new string[]
			{
				"{\"COMMAND\": \"UpgradeBuilding\", \"layer\": ",
				BinarySerializeUtils.toString(this.layer),
				", \"sectorId\": ",
				this.sectorId.ToString(),
				"}"
			});
		}
	}
}
