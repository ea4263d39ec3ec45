/*
 * Converts a GenericAwardStructure to and from a ChannelBuffer as a fixed six-byte record: a short
 * award kind followed by an int count. Reading follows the same order as writing. If a read
 * throws, the error is logged and null is returned instead of an exception.
 */
using System;
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;

namespace generated.com.albevex.orbix.messages.structures
{
    public class GenericAwardStructureBinarySerializer : IStructureSerializer
    {

        private Logger logger;
        private BinarySerializer serializer;

        public GenericAwardStructureBinarySerializer(Logger logger, BinarySerializer serializer)
        {
            this.logger = logger;
            this.serializer = serializer;
        }

        public void serializeStructure(object objSelf, ChannelBuffer stream)
        {
            GenericAwardStructure self = (GenericAwardStructure)objSelf;

            // The order of these two writes is the wire format; deserializeStructure must read the
            // same fields in the same order.
            stream.writeShort(self.awardKind);
            stream.writeInt(self.count);
        }

        public object deserializeStructure(ChannelBuffer stream)
        {
            GenericAwardStructure self = new GenericAwardStructure();

            try
            {
                self.awardKind = stream.readShort();
                self.count = stream.readInt();
                return self;
            }
            catch (Exception ex)
            {
                // Any exception thrown while reading comes here. The partly filled object is
                // logged, with unread fields still zero, and null is returned.
                logger.error("in deserialization: " + ex, ex);
                logger.error("self: " + self);
            }

            return null;
        }
        public Object deserializeStructureAndConvert(ChannelBuffer stream)
        {
            // Casting null gives null, so a failed read still comes back as null from here.
            return (GenericAwardStructure)deserializeStructure(stream);
        }

    }
}
