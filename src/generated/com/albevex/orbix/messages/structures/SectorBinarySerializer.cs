/*
 * Encodes a Sector as eight single bytes and one short, ten bytes in all, in declaration order,
 * and decodes them in the same order into a new Sector. Planet's serializer requests a Sector
 * serializer for every non-null entry of its three Sector arrays, directly after the entry's
 * presence flag.
 */
using System;
using Albevex.Common;
namespace generated.com.albevex.orbix.messages.structures {
    using Albevex.Serialization;
    using Albevex.Ported.Netty;
    public class SectorBinarySerializer : IStructureSerializer {
        private Logger logger;
        private BinarySerializer serializer;
        public SectorBinarySerializer(Logger logger, BinarySerializer serializer) {
            this.logger = logger;
            this.serializer = serializer;
        }
        /// <summary>
        /// objSelf must be a Sector. Planet's writer only reaches here for non-null entries,
        /// because null ones get flag 0 instead.
        /// </summary>
        public void serializeStructure(Object objSelf, ChannelBuffer stream) {
            com.albevex.orbix.messages.structures.Sector self = (com.albevex.orbix.messages.structures.Sector) objSelf;
            stream.writeByte(self.id);
            // buildingId is the only two-byte write, so moving it would shift the offset of every
            // later field.
            stream.writeShort(self.buildingId);
            stream.writeByte(self.categoryId);
            stream.writeByte(self.buildingLevel);
            stream.writeByte(self.type);
            stream.writeByte(self.form);
            stream.writeByte(self.obstacle);
            stream.writeByte(self.frontDecoration);
            stream.writeByte(self.backDecoration);
        }
        /// <summary>
        /// A failed read leaves the Sector partly filled. The catch logs it and the method returns
        /// null.
        /// </summary>
        public Object deserializeStructure(ChannelBuffer stream) {
            com.albevex.orbix.messages.structures.Sector self = new com.albevex.orbix.messages.structures.Sector();
            try {
                self.id = stream.readByte();
                short buildingId = stream.readShort();
                self.buildingId = buildingId;
                self.categoryId = stream.readByte();
                self.buildingLevel = stream.readByte();
                self.type = stream.readByte();
                self.form = stream.readByte();
                self.obstacle = stream.readByte();
                self.frontDecoration = stream.readByte();
                self.backDecoration = stream.readByte();
                return self;
            }
            catch(Exception ex) {
                logger.error("in deserialization: " + ex.ToString(), ex);
                logger.error("self: " + self);
            }
            // Null signals failure. Planet's reader stores the result at the array index as it is.
            return null;
        }
        public Object deserializeStructureAndConvert(ChannelBuffer stream) {
            return (com.albevex.orbix.messages.structures.Sector) deserializeStructure(stream);
        }
   }
}
