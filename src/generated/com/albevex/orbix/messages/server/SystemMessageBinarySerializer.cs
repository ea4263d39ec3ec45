using System;
using Albevex.Common;
using Albevex.Serialization;
using Albevex.Ported.Netty;
namespace generated.com.albevex.orbix.messages.server
{
    /// <summary>
    /// Serializes and deserializes a SystemMessage whose only field is the msg string, under
    /// command id 10036.
    /// </summary>
    public class SystemMessageBinarySerializer  : ICommandSerializer
    {
        private Logger logger;
        private BinarySerializer serializer;

        public SystemMessageBinarySerializer(Logger logger, BinarySerializer serializer)
        {
            this.logger = logger;
            this.serializer = serializer;
        }
        public void serializeCommand(object objSelf, ChannelBuffer stream)
        {
        
                    SystemMessage self = (SystemMessage)objSelf;
        
        int lengthIndex = stream.writerIndex();
        
        
        // Reserves 7 bytes for the command header, which is filled in only after the body is
        // written and its length is known.
        stream.ensureWritableBytes(7);
        stream.writerIndex(lengthIndex + 7);
        
        
        BinarySerializeUtils.writeUTF(stream, self.msg);
        
        
        // Body length excludes the 7 header bytes; for example, a body that ends 25 bytes past
        // lengthIndex gives a length of 18.
        int length = stream.writerIndex() - lengthIndex - 7;
        
        // Jumps back to write the header at lengthIndex, then restores the writer index so that
        // later writes follow the body.
        stream.markWriterIndex();
        stream.writerIndex(lengthIndex);
        BinaryCommandHeaderUtils.writeHeader(stream, 10036, length);
        stream.resetWriterIndex();
        }
        /// <summary>
        /// Returns null when reading fails, after logging the partly filled object; the reader
        /// index is marked first but is not reset here.
        /// </summary>
        public object deserializeCommand(ChannelBuffer stream, short commandId, int length)
        {
        
                    SystemMessage self = new SystemMessage();
        
        
            stream.markReaderIndex();
            try
            {
                
        
        
        //reading msg
        self.msg = BinarySerializeUtils.readUTF(stream);
        
        
                return self;
            }
            catch (Exception e)
            {
                logger.error("in deserialization: " + e, e);
                logger.error("self: " + self);
            }
            return null;
        }
    }
}
