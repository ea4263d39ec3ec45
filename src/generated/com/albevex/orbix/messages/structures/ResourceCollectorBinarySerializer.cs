/*
 * Encodes a ResourceCollector as a byte, a float and an int, and decodes them in the same order
 * into a new object. Planet's serializer requests a ResourceCollector serializer once for each
 * element of its resourceCollectors array, right after the element's flag.
 */
using System;
using Albevex.Common;
namespace generated.com.albevex.orbix.messages.structures {
    using Albevex.Serialization;
    using Albevex.Ported.Netty;
    public class ResourceCollectorBinarySerializer : IStructureSerializer {
        private Logger logger;
        private BinarySerializer serializer;
        public ResourceCollectorBinarySerializer(Logger logger, BinarySerializer serializer) {
            this.logger = logger;
            this.serializer = serializer;
        }
        /// <summary>
        /// objSelf must be a ResourceCollector. There is no null check, so a null argument fails on
        /// the first field access.
        /// </summary>
        public void serializeStructure(Object objSelf, ChannelBuffer stream) {
            com.albevex.orbix.messages.structures.ResourceCollector self = (com.albevex.orbix.messages.structures.ResourceCollector) objSelf;
            stream.writeByte(self.sectorId);
            stream.writeFloat(self.quantity);
            stream.writeInt(self.lastUpdate);
        }
        /// <summary>
        /// Any exception during the three reads is logged with the partly filled object, and the
        /// method returns null instead of throwing.
        /// </summary>
        public Object deserializeStructure(ChannelBuffer stream) {
            com.albevex.orbix.messages.structures.ResourceCollector self = new com.albevex.orbix.messages.structures.ResourceCollector();
            try {
                self.sectorId = stream.readByte();
                self.quantity = stream.readFloat();
                self.lastUpdate = stream.readInt();
                return self;
            }
            catch(Exception ex) {
                logger.error("in deserialization: " + ex.ToString(), ex);
                logger.error("self: " + self);
            }
            // Reached only from the catch block.
            return null;
        }
        public Object deserializeStructureAndConvert(ChannelBuffer stream) {
            return (com.albevex.orbix.messages.structures.ResourceCollector) deserializeStructure(stream);
        }
   }
}
