/*
 * Converts a ClanMemberWraperStructure to and from bytes with no header of its own, unlike the
 * command serializers. serializeStructure writes rank, clanId, clanName, a 16-bit emblem length
 * with the emblem bytes, seasonClanRating, reviewState and prevSeasonTopPlace in that order,
 * through the getters. deserializeStructure reads the same sequence through the setters. If any
 * read throws, it logs the partly filled object and returns null, and
 * deserializeStructureAndConvert passes that result through a cast.
 */
using System;
using System;
using System.Net.Sockets;
using Albevex.Common;
using Albevex.Serialization;
using Albevex.Ported.Netty;
using generated.com.albevex.orbix.clan.structures;


namespace generated.com.albevex.orbix.clan.structures {
    ///<summary>
    ///<p>source:ClanMemberWraper.java</p>
    ///</summary>
    public class ClanMemberWraperBinarySerializer : IStructureSerializer {
        private Logger logger;
        private BinarySerializer serializer;
        
        public ClanMemberWraperBinarySerializer(Logger logger, BinarySerializer serializer) {
            this.logger = logger;
            
            this.serializer = serializer;
        }

        public void serializeStructure(object objSelf, ChannelBuffer stream) {
            // objSelf must be a ClanMemberWraperStructure; otherwise the cast throws before
            // anything is written.
            ClanMemberWraperStructure self = (ClanMemberWraperStructure)objSelf;
            stream.writeShort(self.getRank());
            stream.writeInt(self.getClanId());
            BinarySerializeUtils.writeUTF(stream, self.getClanName());
            // A null emblem is written as length zero with no bytes, and it reads back as an empty
            // array.
            int clanEmblemLength = self.getClanEmblem() != null ? self.getClanEmblem().Length : 0;
            // Only the low 16 bits go out, and the reader treats them as unsigned, giving a range
            // of 0 to 65535 bytes.
            stream.writeShort((short) (clanEmblemLength & 0xFFFF));
            if (clanEmblemLength > 0)
            {
                for(int j=0;j<clanEmblemLength;j++)
                {
                    byte _element = self.getClanEmblem()[j];
                    stream.writeByte(_element);
                }
            }
            stream.writeInt(self.getSeasonClanRating());
            stream.writeShort(self.getReviewState());
            stream.writeInt(self.getPrevSeasonTopPlace());
        }

        public Object deserializeStructure(ChannelBuffer stream) {
            ClanMemberWraperStructure self = new ClanMemberWraperStructure();

            try
            {
                short rank = stream.readShort();
                self.setRank(rank);
                int clanId = stream.readInt();
                self.setClanId(clanId);
                String clanName = BinarySerializeUtils.readUTF(stream);
                self.setClanName(clanName);
                // Example: a prefix of 0x0003 allocates three bytes and consumes the next three
                // bytes in order.
                int clanEmblemLength = stream.readUnsignedShort();
                byte[] clanEmblem = new byte[clanEmblemLength];
                for (int j=0;j<clanEmblemLength;j++)
                {
                    byte _element = stream.readByte();
clanEmblem[j] = _element;
                }
                self.setClanEmblem(clanEmblem);
                int seasonClanRating = stream.readInt();
                self.setSeasonClanRating(seasonClanRating);
                short reviewState = stream.readShort();
                self.setReviewState(reviewState);
                int prevSeasonTopPlace = stream.readInt();
                self.setPrevSeasonTopPlace(prevSeasonTopPlace);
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
            return (ClanMemberWraperStructure) this.deserializeStructure(stream);
        }
    }

}
