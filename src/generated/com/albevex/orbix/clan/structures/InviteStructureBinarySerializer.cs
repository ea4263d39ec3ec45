/*
 * Reads and writes InviteStructure as an embedded structure with no command header.
 * serializeStructure writes clanId, clanName, a 16-bit emblem length and the emblem bytes, and
 * profileId. It then writes a short structure id of 1 followed by the SocialLink, encoded by the
 * SocialLink serializer obtained from the shared BinarySerializer, and finally rank, name and
 * inviteDate. deserializeStructure mirrors that order, skipping the structure id and delegating
 * SocialLink to the same lookup. If any read throws, it logs the error and returns null.
 */
using System;
using System;
using System.Net.Sockets;
using Albevex.Common;
using Albevex.Serialization;
using Albevex.Ported.Netty;
using generated.com.albevex.orbix.clan.structures;
using generated.com.albevex.orbix.messages.structures;

namespace generated.com.albevex.orbix.clan.structures {
    ///<summary>
    ///<p>source:InviteStructure.java</p>
    ///</summary>
    public class InviteStructureBinarySerializer : IStructureSerializer {
        private Logger logger;
        private BinarySerializer serializer;
        
        public InviteStructureBinarySerializer(Logger logger, BinarySerializer serializer) {
            this.logger = logger;
            
            this.serializer = serializer;
        }

        public void serializeStructure(object objSelf, ChannelBuffer stream) {
            InviteStructure self = (InviteStructure)objSelf;
            stream.writeInt(self.getClanId());
            BinarySerializeUtils.writeUTF(stream, self.getClanName());
            // A null emblem becomes a zero count, so nothing follows the prefix and the reader
            // builds an empty array.
            int clanEmblemLength = self.getClanEmblem() != null ? self.getClanEmblem().Length : 0;
            // Masking keeps the low 16 bits; read back unsigned, the count can be 0 to 65535.
            stream.writeShort((short) (clanEmblemLength & 0xFFFF));
            if (clanEmblemLength > 0)
            {
                for(int j=0;j<clanEmblemLength;j++)
                {
                    byte _element = self.getClanEmblem()[j];
                    stream.writeByte(_element);
                }
            }
            stream.writeInt(self.getProfileId());
            // Struct id for SocialLink socialLink
            const short socialLinkId = 1;
            // The id is always 1 here, whatever the SocialLink's runtime type. It is written as a
            // short just before the nested structure.
            stream.writeShort(socialLinkId);
            serializer.getStructureSerializer<SocialLink, SocialLink>().serializeStructure(self.getSocialLink(), stream);
            stream.writeShort(self.getRank());
            BinarySerializeUtils.writeUTF(stream, self.getName());
            stream.writeInt(self.getInviteDate());
        }

        public Object deserializeStructure(ChannelBuffer stream) {
            InviteStructure self = new InviteStructure();

            try
            {
                int clanId = stream.readInt();
                self.setClanId(clanId);
                String clanName = BinarySerializeUtils.readUTF(stream);
                self.setClanName(clanName);
                int clanEmblemLength = stream.readUnsignedShort();
                byte[] clanEmblem = new byte[clanEmblemLength];
                for (int j=0;j<clanEmblemLength;j++)
                {
                    byte _element = stream.readByte();
clanEmblem[j] = _element;
                }
                self.setClanEmblem(clanEmblem);
                int profileId = stream.readInt();
                self.setProfileId(profileId);
                // Deserialize polymorphism field
                stream.readShort(); // skip struct id
                // If the nested deserializer throws, the outer catch logs the error and the whole
                // invite comes back null.
                SocialLink socialLink = (SocialLink)serializer.getStructureSerializer<SocialLink, SocialLink>().deserializeStructure(stream);
                self.setSocialLink(socialLink);
                short rank = stream.readShort();
                self.setRank(rank);
                String name = BinarySerializeUtils.readUTF(stream);
                self.setName(name);
                int inviteDate = stream.readInt();
                self.setInviteDate(inviteDate);
                return self;
            }
            catch (Exception e)
            {
                logger.error("in deserialization: " + e, e);
                logger.error("self: " + self);
            }

            return null;
        }

        public Object deserializeStructureAndConvert(ChannelBuffer stream) {
            return (InviteStructure) this.deserializeStructure(stream);
        }
    }

}
