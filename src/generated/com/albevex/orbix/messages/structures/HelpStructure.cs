/*
 * Holds a help request: a short operation and two single bytes for layer and sector id. It has get
 * and set accessors and a JSON-like ToString used in logs.
 */
using System;
using Albevex.Serialization;
namespace generated.com.albevex.orbix.messages.structures
{
    public class HelpStructure : BasicStructure
    {

        public short operation;
        public byte layer;
        public byte sectorId;

        public HelpStructure()
        {
        }

        public short getOperation()
        {
            return operation;
        }

        public void setOperation(short operation)
        {
            this.operation = operation;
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

        public override String ToString()
        {
            // The error path in HelpStructureBinarySerializer logs this text. It shows whatever
            // fields were read before the failure, and fields not yet read show zero.
            return "{" + "\"operation\": " + BinarySerializeUtils.toString(operation) + ", \"layer\": " + BinarySerializeUtils.toString(layer) + ", \"sectorId\": " + sectorId + "}";
        }
    }
}
