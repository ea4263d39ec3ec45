/*
 * Writes HelpFriendResponse as a 7-byte header with id 10122 and the payload length. After it come
 * status as 16 bits, errors through writeUTF and helpWasApplied as one byte. deserializeCommand
 * reads these back in the same order.
 */
using System;

using Albevex.Ported;
using Albevex.Ported.Netty;

using Albevex.Common;
using Albevex.Serialization;

namespace generated.com.albevex.orbix.messages.server {
    public class HelpFriendResponseBinarySerializer : ICommandSerializer  { 
        private Logger logger;
        private BinarySerializer serializer;
    
        public HelpFriendResponseBinarySerializer(Logger logger, BinarySerializer serializer) {
            this.logger = logger;
            this.serializer = serializer;
        }
    
        public void serializeCommand(object objSelf, ChannelBuffer stream) {
            HelpFriendResponse self = (HelpFriendResponse) objSelf;
            
            int start = stream.writerIndex();
            stream.ensureWritableBytes(7);
            stream.writerIndex(start + 7);
            
            stream.writeShort(self.status);
            
            BinarySerializeUtils.writeUTF(stream, self.errors);
            // true becomes 0xff and false 0x00. The reader treats any nonzero byte as true, so
            // only 0 decodes as false.
            stream.writeByte(self.helpWasApplied ? (byte) 0xff : (byte) 0x00);
            
            int end = stream.writerIndex();
            // Example: start 0, a 2-byte status, 8 bytes of errors and 1 flag byte end at 18,
            // which gives length 11.
            int length = end - start - 7;
            stream.markWriterIndex();
            stream.writerIndex(start);
            BinaryCommandHeaderUtils.writeHeader(stream, 10122, length);
            stream.resetWriterIndex();
        }
    
        public object deserializeCommand(ChannelBuffer stream, short commandId, int length) {
            HelpFriendResponse self = new HelpFriendResponse();
            
            stream.markReaderIndex();
            try {
                
                short var_status = stream.readShort();
                self.status = var_status;
                self.errors = BinarySerializeUtils.readUTF(stream);
                self.helpWasApplied = stream.readByte() != 0;
                return self;
            }catch(Exception e) {
                logger.error("in deserialization: " + e.ToString(), e);
                logger.error("self: " + self);
            }
            return null;
        }
    }
    
}
