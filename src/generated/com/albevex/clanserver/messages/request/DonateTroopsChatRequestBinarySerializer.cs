/*
 * Converts DonateTroopsChatRequest to and from bytes, with the header written under 7122 after the
 * payload length is known.
 */
using System;
using Albevex.Common;
using Albevex.Serialization;
using Albevex.Ported.Netty;

namespace generated.com.albevex.clanserver.messages.request
{
    public class DonateTroopsChatRequestBinarySerializer : ICommandSerializer
    {
        private const int HEADER_LENGTH = 7;
        private Logger logger;
        private BinarySerializer serializer;
        public  DonateTroopsChatRequestBinarySerializer(Logger logger, BinarySerializer serializer)
        {
            this.logger = logger;
            this.serializer = serializer;
        }
    
        public void serializeCommand(object objSelf, ChannelBuffer stream)
        {
            DonateTroopsChatRequest self = (DonateTroopsChatRequest) objSelf;
            int writeStart = stream.writerIndex();
            int payloadLength;
            stream.ensureWritableBytes(HEADER_LENGTH); stream.writerIndex(writeStart + HEADER_LENGTH);
            // The payload is only the writeUTF encoding of text, so payloadLength equals that
            // encoding's size.
            BinarySerializeUtils.writeUTF( stream, self.text );payloadLength = stream.writerIndex() - writeStart - HEADER_LENGTH ;
            stream.markWriterIndex();
            // Rewinds to the reserved slot; the header must land before the payload it describes.
            stream.writerIndex(writeStart);
            BinaryCommandHeaderUtils.writeHeader(stream, 7122, payloadLength);
            stream.resetWriterIndex();
        }
    
        public object deserializeCommand(ChannelBuffer stream, short commandId, int length)
        {
            DonateTroopsChatRequest self = new DonateTroopsChatRequest();
            stream.markReaderIndex();
            try
            {
                // Reads the single string; a failure is logged with the partial request, and null
                // is returned.
                self.text = BinarySerializeUtils.readUTF( stream );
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
