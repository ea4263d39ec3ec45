/*
 * Holds the three byte-sized values of a building weapon as public fields, each with a get/set
 * pair. ToString renders them as JSON-shaped text, which the matching serializer prints when
 * reading fails.
 */
using Albevex.Serialization;
namespace generated.com.albevex.orbix.messages.structures
{
	public class BuildingWeapon : BasicStructure
	{
		public  byte layer;
		public  byte sectorId;
		public  byte weaponId;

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

		public byte getWeaponId()
		{
			return this.weaponId;
		}

		public void  setWeaponId(byte weaponId)
		{
			this.weaponId = weaponId;
		}

        public override string ToString()
        {
            return "{\"layer\": " + this.layer + ", \"sectorId\": " + this.sectorId + ", \"weaponId\": " + this.weaponId + "}";
        }
	}
}
