/*
 * Writes GetUserProfileError as a 7-byte header carrying id 10104 and the payload length. After it
 * come status as a 16-bit value, then the errors and userProfileId strings through
 * BinarySerializeUtils.writeUTF. Reading runs the same steps in the same order.
 */
using System;

using Albevex.Ported;
using Albevex.Ported.Netty;

using Albevex.Common;
using Albevex.Serialization;

namespace generated.com.albevex.orbix.messages.server {
    public class GetUserProfileErrorBinarySerializer : ICommandSerializer  { 
        private Logger logger;
        private BinarySerializer serializer;
    
        public GetUserProfileErrorBinarySerializer(Logger logger, BinarySerializer serializer) {
            this.logger = logger;
            this.serializer = serializer;
        }
    
        public void serializeCommand(object objSelf, ChannelBuffer stream) {
            GetUserProfileError self = (GetUserProfileError) objSelf;
            
            int start = stream.writerIndex();
            stream.ensureWritableBytes(7);
            stream.writerIndex(start + 7);
            
            
            // Status comes first and is read back with readShort, so its full signed 16-bit range
            // comes back unchanged.
            stream.writeShort(self.status);
            
            // errors must come before userProfileId; the reader has no field tags and relies on
            // order alone.
            BinarySerializeUtils.writeUTF(stream, self.errors);
            BinarySerializeUtils.writeUTF(stream, self.userProfileId);
            
            int end = stream.writerIndex();
            int length = end - start - 7;
            stream.markWriterIndex();
            stream.writerIndex(start);
            BinaryCommandHeaderUtils.writeHeader(stream, 10104, length);
            stream.resetWriterIndex();
        }
    
        public object deserializeCommand(ChannelBuffer stream, short commandId, int length) {
            GetUserProfileError self = new GetUserProfileError();
            
            stream.markReaderIndex();
            try {
                
                short var_status = stream.readShort();
                self.status = var_status;
                self.errors = BinarySerializeUtils.readUTF(stream);
                self.userProfileId = BinarySerializeUtils.readUTF(stream);
                return self;
            }catch(Exception e) {
                logger.error("in deserialization: " + e.ToString(), e);
                logger.error("self: " + self);
            }
            return null;
        }
    }
    
}
