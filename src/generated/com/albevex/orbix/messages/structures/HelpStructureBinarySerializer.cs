/*
 * Writes and reads a HelpStructure as four bytes on a ChannelBuffer: a short operation, then the
 * layer byte, then the sector id byte. deserializeStructure fills a new instance in that same
 * order. If reading throws, it logs the error and the partial object and returns null.
 */
using System;
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;

namespace generated.com.albevex.orbix.messages.structures
{
    public class HelpStructureBinarySerializer : IStructureSerializer
    {
        private Logger logger;
        private BinarySerializer serializer;

        public HelpStructureBinarySerializer(Logger logger, BinarySerializer serializer)
        {
            this.logger = logger;
            this.serializer = serializer;
        }

        public void serializeStructure(object objSelf, ChannelBuffer stream)
        {
            HelpStructure self = (HelpStructure)objSelf;

            // These three writes define the record layout, so any change here must also be made in
            // deserializeStructure.
            stream.writeShort(self.operation);
            stream.writeByte(self.layer);
            stream.writeByte(self.sectorId);
        }

        public object deserializeStructure(ChannelBuffer stream)
        {
            HelpStructure self = new HelpStructure();

            try
            {
                self.operation = stream.readShort();
                self.layer = stream.readByte();
                self.sectorId = stream.readByte();
                return self;
            }
            catch (Exception ex)
            {
                // The exception is caught here and not rethrown, so callers must check for a null
                // result.
                logger.error("in deserialization: " + ex, ex);
                logger.error("self: " + self);
            }

            return null;
        }
        public Object deserializeStructureAndConvert(ChannelBuffer stream)
        {
            // A null from a failed read passes through this cast unchanged.
            return (HelpStructure)deserializeStructure(stream);
        }

    }
}
