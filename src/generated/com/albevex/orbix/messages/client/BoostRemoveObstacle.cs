/*
 * A command naming an obstacle by two bytes, layer and sectorId, each a public field with a getter
 * and setter. The serializer writes them in that order as single bytes.
 */
using System;
using Albevex.Serialization;

namespace generated.com.albevex.orbix.messages.client
{
    ///<summary>
    ///<p>source:BoostRemoveObstacle.java</p>
    ///</summary>
    public class BoostRemoveObstacle : BasicCommand {
        
        //////////// Members /////////////

        public byte layer;
        public byte sectorId;

        /////////// Constructors /////////
        public BoostRemoveObstacle() {
        }

        ////////////// Methods ///////////

        public byte getLayer() {
            return layer;
        }

        
        public void setLayer(byte layer)
        {
            this.layer = layer;
        }

        
        public byte getSectorId() {
            return sectorId;
        }

        
        public void setSectorId(byte sectorId)
        {
            this.sectorId = sectorId;
        }

        
        /// <summary>
        /// layer goes through BinarySerializeUtils.toString, while sectorId is appended with the
        /// default C# byte formatting.
        /// </summary>
        public override String ToString() 
        {
            return "{\"COMMAND\": \"BoostRemoveObstacle\", "
                 + "\"layer\": " + BinarySerializeUtils.toString(layer)
                 + ", \"sectorId\": " + sectorId
                 + "}";
        }
    }
}
