/*
 * Serializes ClanSummaryRequest under header value 7112, using the shared pattern of reserving the
 * header, writing the payload and back-filling the length. Deserialization reads just the payload.
 */
using System;
using Albevex.Common;
using Albevex.Serialization;
using Albevex.Ported.Netty;

namespace generated.com.albevex.clanserver.messages.request
{
    public class ClanSummaryRequestBinarySerializer : ICommandSerializer
    {
        private const int HEADER_LENGTH = 7;
        private Logger logger;
        private BinarySerializer serializer;
        public  ClanSummaryRequestBinarySerializer(Logger logger, BinarySerializer serializer)
        {
            this.logger = logger;
            this.serializer = serializer;
        }
    
        public void serializeCommand(object objSelf, ChannelBuffer stream)
        {
            ClanSummaryRequest self = (ClanSummaryRequest) objSelf;
            int writeStart = stream.writerIndex();
            int payloadLength;
            stream.ensureWritableBytes(HEADER_LENGTH); stream.writerIndex(writeStart + HEADER_LENGTH);
            // clanId then scope, 4 bytes each, give a payloadLength of 8 and 15 bytes in total.
            stream.writeInt(self.clanId);stream.writeInt(self.scope);payloadLength = stream.writerIndex() - writeStart - HEADER_LENGTH ;
            stream.markWriterIndex();
            stream.writerIndex(writeStart);
            BinaryCommandHeaderUtils.writeHeader(stream, 7112, payloadLength);
            stream.resetWriterIndex();
        }
    
        public object deserializeCommand(ChannelBuffer stream, short commandId, int length)
        {
            ClanSummaryRequest self = new ClanSummaryRequest();
            stream.markReaderIndex();
            try
            {
                // The reading order must match the writing order; a short buffer is logged and
                // yields null.
                self.clanId = stream.readInt();self.scope = stream.readInt();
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
