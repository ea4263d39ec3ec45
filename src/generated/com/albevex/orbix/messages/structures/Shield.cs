/*
 * Holds a byte type and an int cooldownFinishTime, with accessors and a JSON-like ToString.
 * ShieldBinarySerializer writes both fields, and Planet carries Shield values in its shields
 * array.
 */
using System;
namespace generated.com.albevex.orbix.messages.structures {
    using Albevex.Serialization;

    public class Shield : BasicStructure {
        /// <summary>
        /// byte, so 0 to 255.
        /// </summary>
        public byte type;
        public int cooldownFinishTime;

        public Shield() {
        }

        public byte getType() {
            return type;
        }
        public void setType(byte type) {
            this.type = type;
        }
        public int getCooldownFinishTime() {
            return cooldownFinishTime;
        }
        public void setCooldownFinishTime(int cooldownFinishTime) {
            this.cooldownFinishTime = cooldownFinishTime;
        }

        public override String ToString() {
            return "{\"type\": " + type + ", \"cooldownFinishTime\": " + cooldownFinishTime + "}";
        }
    }
}
