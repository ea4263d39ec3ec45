/*
 * Encodes a Shield as its type byte followed by cooldownFinishTime as an int, and decodes them in
 * the same order. A failed read is logged and returns null.
 */
using System;
using Albevex.Common;
namespace generated.com.albevex.orbix.messages.structures {
    using Albevex.Serialization;
    using Albevex.Ported.Netty;
    public class ShieldBinarySerializer : IStructureSerializer {
        private Logger logger;
        private BinarySerializer serializer;
        public ShieldBinarySerializer(Logger logger, BinarySerializer serializer) {
            this.logger = logger;
            this.serializer = serializer;
        }
        /// <summary>
        /// type goes first. The reader expects one byte before the int, so swapping the two writes
        /// would make it read the int's first byte as type and misread everything after.
        /// </summary>
        public void serializeStructure(Object objSelf, ChannelBuffer stream) {
            com.albevex.orbix.messages.structures.Shield self = (com.albevex.orbix.messages.structures.Shield) objSelf;
            stream.writeByte(self.type);
            stream.writeInt(self.cooldownFinishTime);
        }
        /// <summary>
        /// Fields are assigned as they are read, so the object logged on failure shows how far the
        /// read got.
        /// </summary>
        public Object deserializeStructure(ChannelBuffer stream) {
            com.albevex.orbix.messages.structures.Shield self = new com.albevex.orbix.messages.structures.Shield();
            try {
                self.type = stream.readByte();
                self.cooldownFinishTime = stream.readInt();
                return self;
            }
            catch(Exception ex) {
                logger.error("in deserialization: " + ex.ToString(), ex);
                logger.error("self: " + self);
            }
            // Null signals a failed read.
            return null;
        }
        public Object deserializeStructureAndConvert(ChannelBuffer stream) {
            return (com.albevex.orbix.messages.structures.Shield) deserializeStructure(stream);
        }
   }
}
