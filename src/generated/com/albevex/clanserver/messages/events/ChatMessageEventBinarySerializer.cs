/*
 * Converts ChatMessageEvent to and from bytes. Writing reserves a 7-byte header, writes the
 * payload, then goes back to fill the header with 7209 and the payload length. Reading starts at
 * the payload, with no header read here.
 */
using System;
using Albevex.Common;
using Albevex.Serialization;
using Albevex.Ported.Netty;

namespace generated.com.albevex.clanserver.messages.events
{
    public class ChatMessageEventBinarySerializer : ICommandSerializer
    {
        private const int HEADER_LENGTH = 7;
        private Logger logger;
        private BinarySerializer serializer;
        public  ChatMessageEventBinarySerializer(Logger logger, BinarySerializer serializer)
        {
            this.logger = logger;
            this.serializer = serializer;
        }
    
        public void serializeCommand(object objSelf, ChannelBuffer stream)
        {
            ChatMessageEvent self = (ChatMessageEvent) objSelf;
            int writeStart = stream.writerIndex();
            int payloadLength;
            // Skips the header slot so the payload can go first, because its length is known only
            // afterwards.
            stream.ensureWritableBytes(HEADER_LENGTH); stream.writerIndex(writeStart + HEADER_LENGTH);
            // The payload is a short 1 followed by the structure. With writeStart 0 and a 20-byte
            // structure, the writer ends at 29 and payloadLength is 22.
            stream.writeShort(1);serializer.getStructureSerializer<generated.com.albevex.clanserver.messages.structures.ChatMessageTO, generated.com.albevex.clanserver.messages.structures.ChatMessageTO>().serializeStructure(self.message, stream);payloadLength = stream.writerIndex() - writeStart - HEADER_LENGTH ;
            // Marks the payload end so resetWriterIndex can return there after the header
            // overwrites the reserved slot.
            stream.markWriterIndex();
            stream.writerIndex(writeStart);
            BinaryCommandHeaderUtils.writeHeader(stream, 7209, payloadLength);
            stream.resetWriterIndex();
        }
    
        public object deserializeCommand(ChannelBuffer stream, short commandId, int length)
        {
            ChatMessageEvent self = new ChatMessageEvent();
            stream.markReaderIndex();
            try
            {
                stream.readShort();self.message = (generated.com.albevex.clanserver.messages.structures.ChatMessageTO) serializer.getStructureSerializer<generated.com.albevex.clanserver.messages.structures.ChatMessageTO, generated.com.albevex.clanserver.messages.structures.ChatMessageTO>().deserializeStructureAndConvert(stream);
                return self;
            } catch (Exception e)
            {
                // A failed read is logged along with the partly filled event, and the method
                // returns null instead of throwing.
                logger.error("in deserialization: " + e.ToString(), e);
                logger.error("self: " + self);
    
            }
            return null;
        }
    }
}
