/*
 * Writes a RatingProfileStructure as a fixed sequence of ints, two strings, one byte and one
 * short, and reads it back in the same order. The two strings go through
 * BinarySerializeUtils.writeUTF and readUTF, so their encoding is defined there. A failed read is
 * logged together with the partly filled object and returns null.
 */
using System;
using Albevex.Common;
namespace generated.com.albevex.orbix.messages.structures {
    using Albevex.Serialization;
    using Albevex.Ported.Netty;
    public class RatingProfileStructureBinarySerializer : IStructureSerializer {
        private Logger logger;
        private BinarySerializer serializer;
        public RatingProfileStructureBinarySerializer(Logger logger, BinarySerializer serializer) {
            this.logger = logger;
            this.serializer = serializer;
        }
        /// <summary>
        /// The order of these writes is the wire format and must match the reads in
        /// deserializeStructure line for line. objSelf must be a RatingProfileStructure, or the
        /// cast throws.
        /// </summary>
        public void serializeStructure(Object objSelf, ChannelBuffer stream) {
            com.albevex.orbix.messages.structures.RatingProfileStructure self = (com.albevex.orbix.messages.structures.RatingProfileStructure) objSelf;
            stream.writeInt(self.profileId);
            // Each string is written in place between the fixed-width fields, so anything after
            // name starts wherever writeUTF stops.
            BinarySerializeUtils.writeUTF(stream, self.name);
            stream.writeInt(self.cups);
            stream.writeInt(self.experience);
            stream.writeInt(self.leagueRank);
            stream.writeInt(self.clanId);
            BinarySerializeUtils.writeUTF(stream, self.clanName);
            stream.writeByte(self.clanEmblem);
            stream.writeShort(self.clanRank);
            stream.writeInt(self.attackWinCount);
            stream.writeInt(self.defenceWinCount);
            stream.writeInt(self.oldPlace);
        }
        public Object deserializeStructure(ChannelBuffer stream) {
            com.albevex.orbix.messages.structures.RatingProfileStructure self = new com.albevex.orbix.messages.structures.RatingProfileStructure();
            try {
                self.profileId = stream.readInt();
                // readUTF must consume exactly the bytes that writeUTF produced, or every later
                // field is read from the wrong offset.
                self.name = BinarySerializeUtils.readUTF(stream);
                self.cups = stream.readInt();
                self.experience = stream.readInt();
                self.leagueRank = stream.readInt();
                self.clanId = stream.readInt();
                self.clanName = BinarySerializeUtils.readUTF(stream);
                self.clanEmblem = stream.readByte();
                short clanRank = stream.readShort();
                self.clanRank = clanRank;
                self.attackWinCount = stream.readInt();
                self.defenceWinCount = stream.readInt();
                self.oldPlace = stream.readInt();
                return self;
            }
            catch(Exception ex) {
                // Logs the exception, then the object with whatever fields were read before the
                // failure.
                logger.error("in deserialization: " + ex.ToString(), ex);
                logger.error("self: " + self);
            }
            // Null means the read failed. Callers get no exception.
            return null;
        }
        /// <summary>
        /// Same result as deserializeStructure, including null on failure.
        /// </summary>
        public Object deserializeStructureAndConvert(ChannelBuffer stream) {
            return (com.albevex.orbix.messages.structures.RatingProfileStructure) deserializeStructure(stream);
        }
   }
}
