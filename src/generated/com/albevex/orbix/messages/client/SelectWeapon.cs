/*
 * SelectWeapon command holding three bytes, layer, sectorId and weaponId, with getters, setters
 * and a JSON-like ToString.
 */
using Albevex.Serialization;

namespace generated.com.albevex.orbix.messages.client
{
	public class SelectWeapon : BasicCommand
	{
		public byte layer;

		public byte sectorId;

		public byte weaponId;

		public SelectWeapon()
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

		public byte getWeaponId()
		{
			return this.weaponId;
		}

		public void setWeaponId(byte weaponId)
		{
			this.weaponId = weaponId;
		}

		public override string ToString()
		{
			// Uses a string array, so sectorId and weaponId are converted with ToString; layer is
			// formatted by BinarySerializeUtils.toString.
			return string.Concat(new string[]
			{
				"{\"COMMAND\": \"SelectWeapon\", \"layer\": ",
				BinarySerializeUtils.toString(this.layer),
				", \"sectorId\": ",
				this.sectorId.ToString(),
				", \"weaponId\": ",
				this.weaponId.ToString(),
				"}"
			});
		}
	}
}
