/*
 * Writes a DefenderUse as a unitTypeId byte and then a frame int, five bytes per record, and reads
 * them back in the same order. A read that throws is logged with whatever fields were filled and
 * returns null, which deserializeStructureAndConvert passes through its cast. Example: with only
 * one byte on the stream, unitTypeId is filled, readInt then fails, and the log shows frame as 0.
 */
using System;
using Albevex.Common;
using Albevex.Serialization;
namespace generated.com.albevex.orbix.messages.structures
{
    public class DefenderUseBinarySerializer : Albevex.Serialization.IStructureSerializer
    {
        Logger logger;
        Albevex.Serialization.BinarySerializer serializer;

        public DefenderUseBinarySerializer(Logger logger, Albevex.Serialization.BinarySerializer serializer)
        {
            this.logger = logger;
            this.serializer = serializer;
        }

        public void serializeStructure(object objSelf, Albevex.Ported.Netty.ChannelBuffer stream)
        {
            var self = (DefenderUse)objSelf;

            stream.writeByte(self.unitTypeId);
            stream.writeInt(self.frame);
        }

        public object deserializeStructure(Albevex.Ported.Netty.ChannelBuffer stream)
        {
            var self = new DefenderUse();

            try
            {
                self.unitTypeId = stream.readByte();
                self.frame = stream.readInt();
                return self;
            }
            catch (Exception e) 
            {
                logger.error("in deserialization: " + e, e);
                logger.error("self: " + self);
            }

            return null;
        }

        public object deserializeStructureAndConvert(Albevex.Ported.Netty.ChannelBuffer stream)
        {
            return (DefenderUse)deserializeStructure(stream);
        }
    }
}
