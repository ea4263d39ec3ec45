/*
 * Encodes a FriendProfileStructure field by field: ints for the numeric values,
 * BinarySerializeUtils UTF strings for name and clanName, a byte emblem and a short rank, then the
 * nested SocialLink and a one-byte online flag. The SocialLink is not encoded here: both
 * directions fetch its serializer from the shared BinarySerializer, so its layout is defined
 * there. Reading mirrors writing step for step. Any exception leaves a logged, partly filled
 * object and a null result.
 */
using System;
using Albevex.Common;
using Albevex.Serialization;
namespace generated.com.albevex.orbix.messages.structures
{
    public class FriendProfileStructureBinarySerializer : Albevex.Serialization.IStructureSerializer
    {
        Logger logger;
        Albevex.Serialization.BinarySerializer serializer;

        public FriendProfileStructureBinarySerializer(Logger logger, Albevex.Serialization.BinarySerializer serializer)
        {
            this.logger = logger;
            this.serializer = serializer;
        }

        public void serializeStructure(object objSelf, Albevex.Ported.Netty.ChannelBuffer stream)
        {
            var self = (FriendProfileStructure)objSelf;

            stream.writeInt(self.profileId);
            BinarySerializeUtils.writeUTF(stream, self.name);
            stream.writeInt(self.cups);
            stream.writeInt(self.experience);
            stream.writeInt(self.leagueRank);
            stream.writeInt(self.clanId);
            BinarySerializeUtils.writeUTF(stream, self.clanName);
            stream.writeByte(self.clanEmblem);
            stream.writeShort(self.clanRank);
            // A short of 1 goes ahead of the nested structure. The reader skips these two bytes
            // without checking the value, so writer and reader must stay in step here.
            stream.writeShort(1);
            serializer.getStructureSerializer<SocialLink, SocialLink>().serializeStructure(self.socialLink, stream);
            stream.writeByte((byte)(self.online ? 0xFF : 0x00));
        }

        public object deserializeStructure(Albevex.Ported.Netty.ChannelBuffer stream)
        {
            var self = new FriendProfileStructure();

            try
            {
                self.profileId = stream.readInt();
                self.name = BinarySerializeUtils.readUTF(stream);
                self.cups = stream.readInt();
                self.experience = stream.readInt();
                self.leagueRank = stream.readInt();
                self.clanId = stream.readInt();
                self.clanName = BinarySerializeUtils.readUTF(stream);
                self.clanEmblem = stream.readByte();
                var v0 = stream.readShort();
                self.clanRank = v0;
                stream.readShort();
                self.socialLink = (SocialLink)serializer.getStructureSerializer<SocialLink, SocialLink>().deserializeStructure(stream);
                // Any nonzero byte reads as true, so both 0xFF and 0x01 give online = true.
                self.online = (stream.readByte() != 0x00);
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
            return (FriendProfileStructure)deserializeStructure(stream);
        }
    }
}
