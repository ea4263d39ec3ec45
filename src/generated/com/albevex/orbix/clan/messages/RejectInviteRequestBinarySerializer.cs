/*
 * Serializes RejectInviteRequest as a fixed-size payload behind a 7-byte header: int clanId, short
 * hostSocialId, int hostProfileId. The header is back-filled through
 * BinaryCommandHeaderUtils.writeHeader once the length is known. deserializeCommand reads the
 * three fields in the same order, and on any exception it logs the error and returns null.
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
    ///<p>source:RejectInviteRequest.java</p>
    ///</summary>
    public class RejectInviteRequestBinarySerializer : ICommandSerializer {
        private Logger logger;
        private BinarySerializer serializer;
        
        public RejectInviteRequestBinarySerializer(Logger logger, BinarySerializer serializer) {
            this.logger = logger;
            
            this.serializer = serializer;
        }

        public void serializeCommand(object objSelf, ChannelBuffer stream)
        {
            RejectInviteRequest self = (RejectInviteRequest)objSelf;

            // command should be last member
            int writerIndex = stream.writerIndex();
            stream.ensureWritableBytes(7);
            stream.writerIndex(writerIndex + 7);

            stream.writeInt(self.clanId);
            stream.writeShort(self.hostSocialId);
            stream.writeInt(self.hostProfileId);

            // The payload is always 4 + 2 + 4 = 10 bytes; for example, a writer starting at 0 ends
            // at 17, and 17 - 0 - 7 = 10.
            int length = stream.writerIndex() - writerIndex - 7;
            // Mark the payload end and rewind to the reserved slot for the header. Afterwards the
            // writer is reset to the mark, so later writes follow the payload.
            stream.markWriterIndex();
            stream.writerIndex(writerIndex);
            BinaryCommandHeaderUtils.writeHeader(stream, 93, length);
            stream.resetWriterIndex();
        }

        public Object deserializeCommand(ChannelBuffer stream, short commandId, int length) {
            
            RejectInviteRequest self = new RejectInviteRequest();

            stream.markReaderIndex();
            try
            {
                // Reads must follow the write order exactly, since the fields carry no tags.
                self.clanId = stream.readInt();
                self.hostSocialId = stream.readShort();
                self.hostProfileId = stream.readInt();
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
