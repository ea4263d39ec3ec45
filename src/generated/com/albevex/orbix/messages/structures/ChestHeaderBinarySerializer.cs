/*
 * Reads and writes a ChestHeader as three ints in the order chestTypeId, townhallLevel,
 * openFinishTime, 12 bytes per header. A full Chest record starts with the same three values. A
 * failed read logs the exception and the partly filled header and returns null, and
 * deserializeStructureAndConvert passes that null on unchanged.
 */
using System;
using Albevex.Common;
using Albevex.Serialization;
namespace generated.com.albevex.orbix.messages.structures
{
    public class ChestHeaderBinarySerializer : Albevex.Serialization.IStructureSerializer
    {
        Logger logger;
        Albevex.Serialization.BinarySerializer serializer;

        public ChestHeaderBinarySerializer(Logger logger, Albevex.Serialization.BinarySerializer serializer)
        {
            this.logger = logger;
            this.serializer = serializer;
        }

        public void serializeStructure(object objSelf, Albevex.Ported.Netty.ChannelBuffer stream)
        {
            var self = (ChestHeader)objSelf;

            stream.writeInt(self.chestTypeId);
            stream.writeInt(self.townhallLevel);
            stream.writeInt(self.openFinishTime);
        }

        public object deserializeStructure(Albevex.Ported.Netty.ChannelBuffer stream)
        {
            var self = new ChestHeader();

            try
            {
                // If the stream runs out after the first int, the log shows chestTypeId set and
                // the other two fields still 0.
                self.chestTypeId = stream.readInt();
                self.townhallLevel = stream.readInt();
                self.openFinishTime = stream.readInt();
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
            return (ChestHeader)deserializeStructure(stream);
        }
    }
}
