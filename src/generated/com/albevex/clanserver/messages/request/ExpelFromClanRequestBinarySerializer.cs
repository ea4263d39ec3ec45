/*
 * Converts ExpelFromClanRequest to and from bytes under header value 7104: a short socialId
 * followed by an int profileId.
 */
using System;
using Albevex.Common;
using Albevex.Serialization;
using Albevex.Ported.Netty;

namespace generated.com.albevex.clanserver.messages.request
{
    public class ExpelFromClanRequestBinarySerializer : ICommandSerializer
    {
        private const int HEADER_LENGTH = 7;
        private Logger logger;
        private BinarySerializer serializer;
        public  ExpelFromClanRequestBinarySerializer(Logger logger, BinarySerializer serializer)
        {
            this.logger = logger;
            this.serializer = serializer;
        }
    
        public void serializeCommand(object objSelf, ChannelBuffer stream)
        {
            ExpelFromClanRequest self = (ExpelFromClanRequest) objSelf;
            int writeStart = stream.writerIndex();
            int payloadLength;
            stream.ensureWritableBytes(HEADER_LENGTH); stream.writerIndex(writeStart + HEADER_LENGTH);
            // 2 + 4 bytes give a payloadLength of 6, so the command takes 13 bytes including the
            // header.
            stream.writeShort(self.socialId);stream.writeInt(self.profileId);payloadLength = stream.writerIndex() - writeStart - HEADER_LENGTH ;
            stream.markWriterIndex();
            stream.writerIndex(writeStart);
            BinaryCommandHeaderUtils.writeHeader(stream, 7104, payloadLength);
            stream.resetWriterIndex();
        }
    
        public object deserializeCommand(ChannelBuffer stream, short commandId, int length)
        {
            ExpelFromClanRequest self = new ExpelFromClanRequest();
            stream.markReaderIndex();
            try
            {
                // Reads the short before the int, matching the writer; any failure is logged and
                // turns into null.
                self.socialId = stream.readShort();self.profileId = stream.readInt();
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
