/*
 * Encodes a ChestInfo as a layer byte, a sectorId byte, a chestId int and a chestStatus short, 8
 * bytes in all, and decodes it in the same order. The record has no length or tags, so reader and
 * writer must agree on this order exactly. Exceptions during reading are caught and logged
 * together with the fields read so far, and the caller gets null.
 */
using System;
using Albevex.Common;
using Albevex.Serialization;
namespace generated.com.albevex.orbix.messages.structures
{
    public class ChestInfoBinarySerializer : Albevex.Serialization.IStructureSerializer
    {
        Logger logger;
        Albevex.Serialization.BinarySerializer serializer;

        public ChestInfoBinarySerializer(Logger logger, Albevex.Serialization.BinarySerializer serializer)
        {
            this.logger = logger;
            this.serializer = serializer;
        }

        public void serializeStructure(object objSelf, Albevex.Ported.Netty.ChannelBuffer stream)
        {
            var self = (ChestInfo)objSelf;

            stream.writeByte(self.layer);
            stream.writeByte(self.sectorId);
            stream.writeInt(self.chestId);
            stream.writeShort(self.chestStatus);
        }

        public object deserializeStructure(Albevex.Ported.Netty.ChannelBuffer stream)
        {
            var self = new ChestInfo();

            try
            {
                self.layer = stream.readByte();
                self.sectorId = stream.readByte();
                self.chestId = stream.readInt();
                // chestStatus is read as a signed short, matching the signed writeShort above, so
                // negative values survive the round trip.
                self.chestStatus = stream.readShort();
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
            return (ChestInfo)deserializeStructure(stream);
        }
    }
}
