/*
 * Serializes ConfirmJoinRequest as a one-byte flag, an int profileId and two UTF strings, behind a
 * 7-byte header holding 7121 and the payload length.
 */
using System;
using Albevex.Common;
using Albevex.Serialization;
using Albevex.Ported.Netty;

namespace generated.com.albevex.clanserver.messages.request
{
    public class ConfirmJoinRequestBinarySerializer : ICommandSerializer
    {
        private const int HEADER_LENGTH = 7;
        private Logger logger;
        private BinarySerializer serializer;
        public  ConfirmJoinRequestBinarySerializer(Logger logger, BinarySerializer serializer)
        {
            this.logger = logger;
            this.serializer = serializer;
        }
    
        public void serializeCommand(object objSelf, ChannelBuffer stream)
        {
            ConfirmJoinRequest self = (ConfirmJoinRequest) objSelf;
            int writeStart = stream.writerIndex();
            int payloadLength;
            stream.ensureWritableBytes(HEADER_LENGTH); stream.writerIndex(writeStart + HEADER_LENGTH);
            // True is written as 0xFF and false as 0x00. Without the strings, the payload is 1 + 4
            // bytes, and the two writeUTF encodings add to that.
            stream.writeByte( self.accept ? (byte)(0xFF & 0xFF) : (byte)(0x00));stream.writeInt(self.profileId);BinarySerializeUtils.writeUTF( stream, self.profileName );BinarySerializeUtils.writeUTF( stream, self.socialProfileId );payloadLength = stream.writerIndex() - writeStart - HEADER_LENGTH ;
            stream.markWriterIndex();
            stream.writerIndex(writeStart);
            BinaryCommandHeaderUtils.writeHeader(stream, 7121, payloadLength);
            stream.resetWriterIndex();
        }
    
        public object deserializeCommand(ChannelBuffer stream, short commandId, int length)
        {
            ConfirmJoinRequest self = new ConfirmJoinRequest();
            stream.markReaderIndex();
            try
            {
                // Reads the fields back in the same order; any failure logs the partly filled
                // request and returns null.
                self.accept = 0 != stream.readByte();self.profileId = stream.readInt();self.profileName = BinarySerializeUtils.readUTF( stream );self.socialProfileId = BinarySerializeUtils.readUTF( stream );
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
