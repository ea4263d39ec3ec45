using System;
using Albevex.Common;
using Albevex.Serialization;
using Albevex.Ported.Netty;
namespace generated.com.albevex.orbix.messages.structures
{
    /// <summary>
    /// Damage dealt to one sector, identified by a byte layer and a byte sectorId, with the damage
    /// held as a single-precision float.
    /// </summary>
    public class BuildingDamage : BasicStructure
    {
        public BuildingDamage() { }
		public System.Byte layer;
		public System.Byte sectorId;
		public System.Single damage;

            public System.Byte getLayer() { return layer; }
            public void setLayer(System.Byte layer) { this.layer = layer; }
            public System.Byte getSectorId() { return sectorId; }
            public void setSectorId(System.Byte sectorId) { this.sectorId = sectorId; }
            public System.Single getDamage() { return damage; }
            public void setDamage(System.Single damage) { this.damage = damage; }
        public override string ToString() { return "{"
		+ "\"layer\": " + BinarySerializeUtils.toString(layer)
		+ ", \"sectorId\": " + sectorId
		+ ", \"damage\": " + damage
		+ "}"

        ;}
    }
}
