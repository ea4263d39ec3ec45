/*
 * Holds one collector's state as a byte sectorId, a float quantity and an int lastUpdate, with get
 * and set pairs and a JSON-like ToString. ResourceCollectorBinarySerializer reads and writes these
 * fields directly in declaration order.
 */
using System;
namespace generated.com.albevex.orbix.messages.structures {
    using Albevex.Serialization;

    public class ResourceCollector : BasicStructure {
        /// <summary>
        /// byte, so 0 to 255.
        /// </summary>
        public byte sectorId;
        /// <summary>
        /// float, so fractional amounts survive a round trip through writeFloat and readFloat.
        /// </summary>
        public float quantity;
        public int lastUpdate;

        public ResourceCollector() {
        }

        public byte getSectorId() {
            return sectorId;
        }
        public void setSectorId(byte sectorId) {
            this.sectorId = sectorId;
        }
        public float getQuantity() {
            return quantity;
        }
        public void setQuantity(float quantity) {
            this.quantity = quantity;
        }
        public int getLastUpdate() {
            return lastUpdate;
        }
        public void setLastUpdate(int lastUpdate) {
            this.lastUpdate = lastUpdate;
        }

        public override String ToString() {
            return "{\"sectorId\": " + sectorId + ", \"quantity\": " + quantity + ", \"lastUpdate\": " + lastUpdate + "}";
        }
    }
}
