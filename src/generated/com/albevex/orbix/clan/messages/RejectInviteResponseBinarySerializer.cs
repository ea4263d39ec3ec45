/*
 * Puts RejectInviteResponse on a ChannelBuffer as a 7-byte header followed by serviceResult as a
 * short. The header is filled in after the fact with the constant 1093 and the payload length.
 * deserializeCommand reads that short back, and if the read fails it logs the error and returns
 * null.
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
    ///<p>source:RejectInviteResponse.java</p>
    ///</summary>
    public class RejectInviteResponseBinarySerializer : ICommandSerializer {
        private Logger logger;
        private BinarySerializer serializer;
        
        public RejectInviteResponseBinarySerializer(Logger logger, BinarySerializer serializer) {
            this.logger = logger;
            
            this.serializer = serializer;
        }

        public void serializeCommand(object objSelf, ChannelBuffer stream)
        {
            RejectInviteResponse self = (RejectInviteResponse)objSelf;

            // command should be last member
            int writerIndex = stream.writerIndex();
            // Make sure the reserved header bytes fit before moving the writer past them, since
            // they are skipped rather than written now.
            stream.ensureWritableBytes(7);
            stream.writerIndex(writerIndex + 7);

            stream.writeShort(self.serviceResult);

            // The length is always 2 here, since only one short follows the header slot.
            int length = stream.writerIndex() - writerIndex - 7;
            stream.markWriterIndex();
            stream.writerIndex(writerIndex);
            BinaryCommandHeaderUtils.writeHeader(stream, 1093, length);
            stream.resetWriterIndex();
        }

        public Object deserializeCommand(ChannelBuffer stream, short commandId, int length) {
            
            RejectInviteResponse self = new RejectInviteResponse();

            stream.markReaderIndex();
            try
            {
                // Reading starts at the first payload byte; commandId and length are not used.
                short serviceResult = stream.readShort();
                self.serviceResult = serviceResult;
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
