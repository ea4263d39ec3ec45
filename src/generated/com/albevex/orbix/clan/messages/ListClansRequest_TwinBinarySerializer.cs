/*
 * Encodes and decodes ListClansRequest_Twin on a ChannelBuffer. The payload is written after 7
 * reserved header bytes in a fixed order: searchPhrase via writeUTF, then a 16-bit element count
 * followed by each review state as a short, then offset and limit as ints. The header is filled in
 * afterwards with the measured length. deserializeCommand reads the fields back in the same order,
 * and if any read throws it logs the error and returns null.
 */
using System;
using System;
using System.Net.Sockets;
using Albevex.Common;
using Albevex.Serialization;
using Albevex.Ported.Netty;
using generated.com.albevex.orbix.clan.messages;


namespace generated.com.albevex.orbix.clan.messages {
    ///<summary>
    ///<p>source:ListClansRequest_Twin.java</p>
    ///</summary>
    public class ListClansRequest_TwinBinarySerializer : ICommandSerializer {
        private Logger logger;
        private BinarySerializer serializer;
        
        public ListClansRequest_TwinBinarySerializer(Logger logger, BinarySerializer serializer) {
            this.logger = logger;
            
            this.serializer = serializer;
        }

        public void serializeCommand(object objSelf, ChannelBuffer stream)
        {
            ListClansRequest_Twin self = (ListClansRequest_Twin)objSelf;

            // command should be last member
            int writerIndex = stream.writerIndex();
            stream.ensureWritableBytes(7);
            stream.writerIndex(writerIndex + 7);

            BinarySerializeUtils.writeUTF(stream, self.searchPhrase);
            // A null array counts as zero elements, so only the count is written.
            int reviewStatesLength = self.reviewStates != null ? self.reviewStates.Length : 0;
            // Only the low 16 bits of the count are kept. The reader reads the count unsigned, so
            // counts from 0 to 65535 round-trip.
            stream.writeShort((short) (reviewStatesLength & 0xFFFF));
            if (reviewStatesLength > 0)
            {
                for(int j=0;j<reviewStatesLength;j++)
                {
                    short _element = self.reviewStates[j];
                    stream.writeShort(_element);
                }
            }
            stream.writeInt(self.offset);
            stream.writeInt(self.limit);

            // Example: with 3 review states, the part after the phrase is 2 + 3*2 + 4 + 4 = 16
            // bytes, added to whatever writeUTF produced.
            int length = stream.writerIndex() - writerIndex - 7;
            stream.markWriterIndex();
            stream.writerIndex(writerIndex);
            BinaryCommandHeaderUtils.writeHeader(stream, 97, length);
            stream.resetWriterIndex();
        }

        public Object deserializeCommand(ChannelBuffer stream, short commandId, int length) {
            
            ListClansRequest_Twin self = new ListClansRequest_Twin();

            stream.markReaderIndex();
            try
            {
                String searchPhrase = BinarySerializeUtils.readUTF(stream);
                self.searchPhrase = searchPhrase;
                // The unsigned read matches the masked count written above, so the array size is
                // never negative.
                int reviewStatesLength = stream.readUnsignedShort();
                short[] reviewStates = new short[reviewStatesLength];
                for (int j=0;j<reviewStatesLength;j++)
                {
                    short _element = stream.readShort();
reviewStates[j] = _element;
                }
                self.reviewStates = reviewStates;
                int offset = stream.readInt();
                self.offset = offset;
                int limit = stream.readInt();
                self.limit = limit;
                return self;
            }
            catch (Exception e)
            {
                logger.error("in deserialization: " + e, e);
                logger.error("self: " + self);
            }

            return null;
        }
    }

}
