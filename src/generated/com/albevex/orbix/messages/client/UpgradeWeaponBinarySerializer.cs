/*
 * Writes and reads UpgradeWeapon commands on a ChannelBuffer with the same layout as the
 * UpgradeUnit serializer: a reserved header slot, one itemId byte, then the header filled in with
 * command id 127 and the payload length. Deserializing reads that byte into a fresh UpgradeWeapon.
 * If the read throws, the error is logged and the result is null.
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
    public class UpgradeWeaponBinarySerializer:ICommandSerializer{
        internal Logger logger;
        internal BinarySerializer serializer;
        public  UpgradeWeaponBinarySerializer(Logger logger,BinarySerializer serializer){
            this.logger = logger;
            this.serializer = serializer;
        }
        public virtual void  serializeCommand(object objSelf,ChannelBuffer stream){
            UpgradeWeapon self=(UpgradeWeapon)objSelf;
            // Header position; everything between it and the final writer index belongs to this
            // command.
            int lengthPosition=stream.writerIndex();
            // Makes room for the header and moves past it, so the header can be filled in once the
            // length is known.
            stream.ensureWritableBytes(7);
            stream.writerIndex(lengthPosition + 7);
            stream.writeByte(self.itemId);
            // Excludes the reserved slot, so one itemId byte gives a length of 1.
            int length=stream.writerIndex() - lengthPosition - 7;
            stream.markWriterIndex();
            stream.writerIndex(lengthPosition);
            BinaryCommandHeaderUtils.writeHeader(stream,127,length);
            // Returns the writer to the payload end marked above, rather than leaving it at the
            // header area.
            stream.resetWriterIndex();
        }
        public virtual object  deserializeCommand(ChannelBuffer stream,short commandId,int length){
            UpgradeWeapon self=new UpgradeWeapon();
            stream.markReaderIndex();
            try{
                // Reads from the current reader position; commandId and length are not checked.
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
