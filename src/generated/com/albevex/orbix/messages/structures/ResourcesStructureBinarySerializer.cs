/*
 * Writes ResourcesStructure.resources as a two-byte count followed by four-byte ints and reads
 * them back into a new array. A null array is sent as count zero and comes back as an empty array.
 * Read failures are logged and return null.
 */
using System;
using Albevex.Common;
namespace generated.com.albevex.orbix.messages.structures {
    using Albevex.Serialization;
    using Albevex.Ported.Netty;
    public class ResourcesStructureBinarySerializer : IStructureSerializer {
        private Logger logger;
        private BinarySerializer serializer;
        public ResourcesStructureBinarySerializer(Logger logger, BinarySerializer serializer) {
            this.logger = logger;
            this.serializer = serializer;
        }
        public void serializeStructure(Object objSelf, ChannelBuffer stream) {
            com.albevex.orbix.messages.structures.ResourcesStructure self = (com.albevex.orbix.messages.structures.ResourcesStructure) objSelf;
            int resourcesSize = (self.resources != null) ? self.resources.Length : 0;
            // The count is masked to 16 bits to fit the short, and readUnsignedShort on the
            // reading side gives back 0 to 65535. For example, an array of 5 goes out as 0x0005
            // followed by 20 bytes of values.
            stream.writeShort((short)(resourcesSize & 0xffff));
            if(resourcesSize > 0) {
                for (int i = 0; i < resourcesSize; i++) {
                    int value = self.resources[i];
                    stream.writeInt(value);
                }
            }
        }
        public Object deserializeStructure(ChannelBuffer stream) {
            com.albevex.orbix.messages.structures.ResourcesStructure self = new com.albevex.orbix.messages.structures.ResourcesStructure();
            try {
                // Never negative, so the allocation cannot fail on a negative length. Zero gives
                // an empty array.
                int resourcesSize = stream.readUnsignedShort();
                int[] resources = new int[resourcesSize];
                for (int i = 0; i < resourcesSize; i++) {
                    resources[i] = stream.readInt();
                }
                // Assigned only after all values are read, so a failed read leaves resources null
                // in the logged object.
                self.resources = resources;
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
            return (com.albevex.orbix.messages.structures.ResourcesStructure) deserializeStructure(stream);
        }
   }
}
