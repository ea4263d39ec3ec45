/*
 * A command carrying two bytes, layer and sectorId, exposed as public fields with getters and
 * setters. It has the same shape as BoostRemoveObstacle but is a separate class. ToString renders
 * both as JSON-like text, layer through BinarySerializeUtils.toString and sectorId with default
 * byte formatting.
 */
using System;
using Albevex.Serialization;

namespace generated.com.albevex.orbix.messages.client
{
    ///<summary>
    ///<p>source:BoostTraining.java</p>
    ///</summary>
    public class BoostTraining : BasicCommand {
        
        //////////// Members /////////////

        public byte layer;
        public byte sectorId;

        /////////// Constructors /////////
        public BoostTraining() {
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

        
        public override String ToString() 
        {
            return "{\"COMMAND\": \"BoostTraining\", "
                 + "\"layer\": " + BinarySerializeUtils.toString(layer)
                 + ", \"sectorId\": " + sectorId
                 + "}";
        }
    }
}
