/*
 * Encodes SuccessJoinResponse as a 7-byte header followed by clanId as an int and clanName through
 * writeUTF. The header is written last, back at the reserved slot, using the constant 10105 and
 * the measured payload length. deserializeCommand reads clanId and then clanName, and if either
 * read throws it logs the error and returns null.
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
    ///<p>source:SuccessJoinResponse.java</p>
    ///</summary>
    public class SuccessJoinResponseBinarySerializer : ICommandSerializer {
        private Logger logger;
        private BinarySerializer serializer;
        
        public SuccessJoinResponseBinarySerializer(Logger logger, BinarySerializer serializer) {
            this.logger = logger;
            
            this.serializer = serializer;
        }

        public void serializeCommand(object objSelf, ChannelBuffer stream)
        {
            SuccessJoinResponse self = (SuccessJoinResponse)objSelf;

            // command should be last member
            int writerIndex = stream.writerIndex();
            stream.ensureWritableBytes(7);
            stream.writerIndex(writerIndex + 7);

            stream.writeInt(self.clanId);
            BinarySerializeUtils.writeUTF(stream, self.clanName);

            // The payload is 4 bytes of clanId plus whatever writeUTF emitted, so its size varies
            // with the name.
            int length = stream.writerIndex() - writerIndex - 7;
            stream.markWriterIndex();
            stream.writerIndex(writerIndex);
            // writeHeader must fill exactly the 7 reserved bytes, because the writer index is then
            // reset to the marked payload end.
            BinaryCommandHeaderUtils.writeHeader(stream, 10105, length);
            stream.resetWriterIndex();
        }

        public Object deserializeCommand(ChannelBuffer stream, short commandId, int length) {
            
            SuccessJoinResponse self = new SuccessJoinResponse();

            stream.markReaderIndex();
            try
            {
                self.clanId = stream.readInt();
                self.clanName = BinarySerializeUtils.readUTF(stream);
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
