/*
 * Serializes InviteToClanRequest under header value 7102. The payload is clanId, socialId and
 * profileId in that order.
 */
using System;
using Albevex.Common;
using Albevex.Serialization;
using Albevex.Ported.Netty;

namespace generated.com.albevex.clanserver.messages.request
{
    public class InviteToClanRequestBinarySerializer : ICommandSerializer
    {
        private const int HEADER_LENGTH = 7;
        private Logger logger;
        private BinarySerializer serializer;
        public  InviteToClanRequestBinarySerializer(Logger logger, BinarySerializer serializer)
        {
            this.logger = logger;
            this.serializer = serializer;
        }
    
        public void serializeCommand(object objSelf, ChannelBuffer stream)
        {
            InviteToClanRequest self = (InviteToClanRequest) objSelf;
            int writeStart = stream.writerIndex();
            int payloadLength;
            stream.ensureWritableBytes(HEADER_LENGTH); stream.writerIndex(writeStart + HEADER_LENGTH);
            // int + short + int makes a payloadLength of 10; swapping any two writes would break
            // the reader, which expects this exact sequence.
            stream.writeInt(self.clanId);stream.writeShort(self.socialId);stream.writeInt(self.profileId);payloadLength = stream.writerIndex() - writeStart - HEADER_LENGTH ;
            stream.markWriterIndex();
            stream.writerIndex(writeStart);
            BinaryCommandHeaderUtils.writeHeader(stream, 7102, payloadLength);
            stream.resetWriterIndex();
        }
    
        public object deserializeCommand(ChannelBuffer stream, short commandId, int length)
        {
            InviteToClanRequest self = new InviteToClanRequest();
            stream.markReaderIndex();
            try
            {
                // Reads clanId, socialId and profileId in writing order; a read failure is logged
                // and returns null.
                self.clanId = stream.readInt();self.socialId = stream.readShort();self.profileId = stream.readInt();
                return self;
            } catch (Exception e)
            {
                logger.error("in deserialization: " + e.ToString(), e);
                logger.error("self: " + self);
    
            }
            return null;
        }
    }
}
