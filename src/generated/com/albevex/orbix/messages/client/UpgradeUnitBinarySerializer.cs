/*
 * Converts UpgradeUnit commands to and from a ChannelBuffer. serializeCommand writes a one-byte
 * payload after a reserved header slot, then goes back and fills the header with command id 115
 * and the payload length. deserializeCommand reads that byte back into a new UpgradeUnit.
 */
namespace generated.com.albevex.orbix.messages.client {

    using System;
    using Albevex.Common;
    using Albevex.Serialization;
    using Albevex.Ported.Netty;
    using ICommandSerializer = Albevex.Serialization.ICommandSerializer;
    using BinaryCommandHeaderUtils = Albevex.Serialization.BinaryCommandHeaderUtils;
    using BinarySerializeUtils = Albevex.Serialization.BinarySerializeUtils;
    using BinarySerializer = Albevex.Serialization.BinarySerializer;
    using NullSerializerStructureSerializer = Albevex.Serialization.NullSerializerStructureSerializer;
    public class UpgradeUnitBinarySerializer:ICommandSerializer{
        /// <summary>
        /// Receives deserialization errors; a failed read is logged here and the method returns
        /// null instead of throwing.
        /// </summary>
        internal Logger logger;
        internal BinarySerializer serializer;
        public  UpgradeUnitBinarySerializer(Logger logger,BinarySerializer serializer){
            this.logger = logger;
            this.serializer = serializer;
        }
        public virtual void  serializeCommand(object objSelf,ChannelBuffer stream){
            UpgradeUnit self=(UpgradeUnit)objSelf;
            // Start of this command in the buffer; the header is written here once the payload
            // length is known.
            int lengthPosition=stream.writerIndex();
            // Seven bytes are reserved and skipped so that the payload can be written first.
            stream.ensureWritableBytes(7);
            stream.writerIndex(lengthPosition + 7);
            stream.writeByte(self.itemId);
            // The payload size is everything past the reserved slot; for the single itemId byte
            // this is 1.
            int length=stream.writerIndex() - lengthPosition - 7;
            // Marks the end of the payload so the writer can jump back to the header slot and then
            // return here, leaving later writes after this command.
            stream.markWriterIndex();
            stream.writerIndex(lengthPosition);
            BinaryCommandHeaderUtils.writeHeader(stream,115,length);
            stream.resetWriterIndex();
        }
        public virtual object  deserializeCommand(ChannelBuffer stream,short commandId,int length){
            UpgradeUnit self=new UpgradeUnit();
            stream.markReaderIndex();
            try{
                // Reads at the current reader position; commandId and length are not consulted.
                // Any exception is caught below and logged with the partly filled command, and the
                // result is null.
                self.itemId = stream.readByte();
            }catch(System.Exception e){
                logger.error("in deserialization: " + e,e);
                logger.error("self: " + self);
                return null;
            }
            return self;
        }
    }
}
