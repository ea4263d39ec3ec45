using System;
using Albevex.Common;
using Albevex.Serialization;
using Albevex.Ported.Netty;
namespace generated.com.albevex.orbix.messages.server
{
    /// <summary>
    /// Reply to a building upgrade, carrying a status code and an errors string.
    /// </summary>
    public class UpgradeBuildingResponse : BasicCommand
    {
        public UpgradeBuildingResponse() { }
		public System.Int16 status;
		public System.String errors;

            public System.Int16 getStatus() { return status; }
            public void setStatus(System.Int16 status) { this.status = status; }
            public System.String getErrors() { return errors; }
            public void setErrors(System.String errors) { this.errors = errors; }
        public override string ToString() { return "{"
		+ "\"COMMAND\": \"UpgradeBuildingResponse\""
		+ ", \"status\": " + BinarySerializeUtils.toString(status)
		+ ", \"errors\": " + BinarySerializeUtils.toString(errors)
		+ "}"

        ;}
    }
    /// <summary>
    /// Writes UpgradeBuildingResponse as a 7-byte header with command id 10006, followed by a short
    /// status and a UTF errors string.
    /// </summary>
    public class UpgradeBuildingResponseBinarySerializer  : ICommandSerializer
    {
        private Logger logger;
        private BinarySerializer serializer;

        public UpgradeBuildingResponseBinarySerializer(Logger logger, BinarySerializer serializer)
        {
            this.logger = logger;
            this.serializer = serializer;
        }
        public void serializeCommand(object objSelf, ChannelBuffer stream)
        {
        
                    UpgradeBuildingResponse self = (UpgradeBuildingResponse)objSelf;
        
        int lengthIndex = stream.writerIndex();
        
        
        // Leaves room for the 7-byte header, which can only be written once the body length is
        // known.
        stream.ensureWritableBytes(7);
        stream.writerIndex(lengthIndex + 7);
        
        
        
        //writing status
        stream.writeShort(self.status);
        
        //writing errors
        BinarySerializeUtils.writeUTF(stream, self.errors);
        
        // Length counts only the body; a 2-byte status plus an encoded errors string of n bytes
        // gives 2 + n.
        int length = stream.writerIndex() - lengthIndex - 7;
        
        // Writes the header into the reserved slot, then restores the writer index to the end of
        // the body.
        stream.markWriterIndex();
        stream.writerIndex(lengthIndex);
        BinaryCommandHeaderUtils.writeHeader(stream, 10006, length);
        stream.resetWriterIndex();
        }
        /// <summary>
        /// Fields must be read in the order they were written: status, then errors. Any exception
        /// is logged and null is returned.
        /// </summary>
        public object deserializeCommand(ChannelBuffer stream, short commandId, int length)
        {
        
                    UpgradeBuildingResponse self = new UpgradeBuildingResponse();
        
        
            stream.markReaderIndex();
            try
            {
                
        
        //reading status
        System.Int16 status = stream.readShort();
        self.status = status;
        
        //reading errors
        self.errors = BinarySerializeUtils.readUTF(stream);
        
        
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
