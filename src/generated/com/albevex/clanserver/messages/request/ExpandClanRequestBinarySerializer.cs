/*
 * Serializes ExpandClanRequest by reserving the header, writing level and then filling the header
 * with 7108 and the length. Deserialization reads only the payload.
 */
using System;
using Albevex.Common;
using Albevex.Serialization;
using Albevex.Ported.Netty;

namespace generated.com.albevex.clanserver.messages.request
{
    public class ExpandClanRequestBinarySerializer : ICommandSerializer
    {
        private const int HEADER_LENGTH = 7;
        private Logger logger;
        private BinarySerializer serializer;
        public  ExpandClanRequestBinarySerializer(Logger logger, BinarySerializer serializer)
        {
            this.logger = logger;
            this.serializer = serializer;
        }
    
        public void serializeCommand(object objSelf, ChannelBuffer stream)
        {
            ExpandClanRequest self = (ExpandClanRequest) objSelf;
            int writeStart = stream.writerIndex();
            int payloadLength;
            stream.ensureWritableBytes(HEADER_LENGTH); stream.writerIndex(writeStart + HEADER_LENGTH);
            // A single int, so payloadLength is 4; with writeStart 100 the writer ends at 111.
            stream.writeInt(self.level);payloadLength = stream.writerIndex() - writeStart - HEADER_LENGTH ;
            stream.markWriterIndex();
            stream.writerIndex(writeStart);
            BinaryCommandHeaderUtils.writeHeader(stream, 7108, payloadLength);
            stream.resetWriterIndex();
        }
    
        public object deserializeCommand(ChannelBuffer stream, short commandId, int length)
        {
            ExpandClanRequest self = new ExpandClanRequest();
            stream.markReaderIndex();
            try
            {
                // If the buffer lacks four readable bytes the read fails, and the method logs the
                // error and returns null.
                self.level = stream.readInt();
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
