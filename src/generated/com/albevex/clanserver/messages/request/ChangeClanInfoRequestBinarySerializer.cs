/*
 * Writes and reads ChangeClanInfoRequest in field order: a UTF description, the emblem as a 16-bit
 * count plus raw bytes, a short type and an int joinRating. The whole is framed by a 7-byte header
 * holding 7116 and the payload length.
 */
using System;
using Albevex.Common;
using Albevex.Serialization;
using Albevex.Ported.Netty;

namespace generated.com.albevex.clanserver.messages.request
{
    public class ChangeClanInfoRequestBinarySerializer : ICommandSerializer
    {
        private const int HEADER_LENGTH = 7;
        private Logger logger;
        private BinarySerializer serializer;
        public  ChangeClanInfoRequestBinarySerializer(Logger logger, BinarySerializer serializer)
        {
            this.logger = logger;
            this.serializer = serializer;
        }
    
        public void serializeCommand(object objSelf, ChannelBuffer stream)
        {
            ChangeClanInfoRequest self = (ChangeClanInfoRequest) objSelf;
            int writeStart = stream.writerIndex();
            int payloadLength;
            stream.ensureWritableBytes(HEADER_LENGTH); stream.writerIndex(writeStart + HEADER_LENGTH);
            // The count is masked to 16 bits and read back unsigned, so counts up to 65535
            // round-trip. For a 3-byte emblem, the payload is the encoded description plus 2 + 3 +
            // 2 + 4 bytes.
            BinarySerializeUtils.writeUTF( stream, self.description );int __dcount__1 = self.emblem != null ? self.emblem.Length : 0;stream.writeShort((short)(__dcount__1 & 0xFFFF));if ( __dcount__1 > 0 )for ( int i1 = 0; i1 < __dcount__1; i1++ ){byte obj1 = self.emblem[i1];                stream.writeByte(obj1);}stream.writeShort(self.type);stream.writeInt(self.joinRating);payloadLength = stream.writerIndex() - writeStart - HEADER_LENGTH ;
            stream.markWriterIndex();
            stream.writerIndex(writeStart);
            BinaryCommandHeaderUtils.writeHeader(stream, 7116, payloadLength);
            stream.resetWriterIndex();
        }
    
        public object deserializeCommand(ChannelBuffer stream, short commandId, int length)
        {
            ChangeClanInfoRequest self = new ChangeClanInfoRequest();
            stream.markReaderIndex();
            try
            {
                // An array of the read count is always allocated, so a null emblem comes back
                // empty. Any read failure is logged with the partial request, and the method
                // returns null.
                self.description = BinarySerializeUtils.readUTF( stream );int __dcount1 = stream.readUnsignedShort();byte[] obj1arr1 =new byte[__dcount1];for(int i1 = 0; i1 < __dcount1 ; i1++){obj1arr1[i1] = stream.readByte();}self.emblem = obj1arr1;short obj1 = stream.readShort();self.type = obj1;self.joinRating = stream.readInt();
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
