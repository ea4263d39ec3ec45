/*
 * Serializes BoostDonateTroopsChatRequest by reserving the 7-byte header, writing the payload,
 * then back-filling the header with 7124 and the payload length. Reading covers only the payload.
 */
using System;
using Albevex.Common;
using Albevex.Serialization;
using Albevex.Ported.Netty;

namespace generated.com.albevex.clanserver.messages.request
{
    public class BoostDonateTroopsChatRequestBinarySerializer : ICommandSerializer
    {
        private const int HEADER_LENGTH = 7;
        private Logger logger;
        private BinarySerializer serializer;
        public  BoostDonateTroopsChatRequestBinarySerializer(Logger logger, BinarySerializer serializer)
        {
            this.logger = logger;
            this.serializer = serializer;
        }
    
        public void serializeCommand(object objSelf, ChannelBuffer stream)
        {
            BoostDonateTroopsChatRequest self = (BoostDonateTroopsChatRequest) objSelf;
            int writeStart = stream.writerIndex();
            int payloadLength;
            stream.ensureWritableBytes(HEADER_LENGTH); stream.writerIndex(writeStart + HEADER_LENGTH);
            // The payload is just timeLeft, so payloadLength is 4 and the command occupies 11
            // bytes with its header.
            stream.writeInt(self.timeLeft);payloadLength = stream.writerIndex() - writeStart - HEADER_LENGTH ;
            // Writing the header at writeStart and then resetting leaves the writer after the
            // payload, ready for whatever is written next.
            stream.markWriterIndex();
            stream.writerIndex(writeStart);
            BinaryCommandHeaderUtils.writeHeader(stream, 7124, payloadLength);
            stream.resetWriterIndex();
        }
    
        public object deserializeCommand(ChannelBuffer stream, short commandId, int length)
        {
            BoostDonateTroopsChatRequest self = new BoostDonateTroopsChatRequest();
            stream.markReaderIndex();
            try
            {
                // Reads the payload in the order it was written; if the read fails, the error is
                // logged and null is returned.
                self.timeLeft = stream.readInt();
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
