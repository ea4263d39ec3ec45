/*
 * Encodes AttackAgressorPlanetPVP as a single int after a reserved header slot, then fills in the
 * header with command id 92 and the payload length. Decoding reads that int into a new command
 * object. If the read throws, the error is logged and the result is null.
 */
namespace generated.com.albevex.orbix.messages.pvp {

    using System;
    using Albevex.Common;
    using Albevex.Serialization;
    using Albevex.Ported.Netty;
    using ICommandSerializer = Albevex.Serialization.ICommandSerializer;
    using BinaryCommandHeaderUtils = Albevex.Serialization.BinaryCommandHeaderUtils;
    using BinarySerializeUtils = Albevex.Serialization.BinarySerializeUtils;
    using BinarySerializer = Albevex.Serialization.BinarySerializer;
    using NullSerializerStructureSerializer = Albevex.Serialization.NullSerializerStructureSerializer;
    public class AttackAgressorPlanetPVPBinarySerializer:ICommandSerializer{
        internal Logger logger;
        internal BinarySerializer serializer;
        public  AttackAgressorPlanetPVPBinarySerializer(Logger logger,BinarySerializer serializer){
            this.logger = logger;
            this.serializer = serializer;
        }
        public virtual void  serializeCommand(object objSelf,ChannelBuffer stream){
            AttackAgressorPlanetPVP self=(AttackAgressorPlanetPVP)objSelf;
            // Remembered so the header can be written here after the payload.
            int lengthPosition=stream.writerIndex();
            stream.ensureWritableBytes(7);
            stream.writerIndex(lengthPosition + 7);
            stream.writeInt(self.agressorProfileId);
            // The payload length excludes the seven reserved bytes, giving 4 for the one int.
            int length=stream.writerIndex() - lengthPosition - 7;
            // The mark keeps the payload end while the writer jumps back to the header position;
            // resetWriterIndex below returns to it.
            stream.markWriterIndex();
            stream.writerIndex(lengthPosition);
            BinaryCommandHeaderUtils.writeHeader(stream,92,length);
            stream.resetWriterIndex();
        }
        public virtual object  deserializeCommand(ChannelBuffer stream,short commandId,int length){
            AttackAgressorPlanetPVP self=new AttackAgressorPlanetPVP();
            stream.markReaderIndex();
            try{
                // Both commandId and length are ignored; exactly four bytes are read.
                self.agressorProfileId = stream.readInt();
            }catch(System.Exception e){
                logger.error("in deserialization: " + e,e);
                logger.error("self: " + self);
                return null;
            }
            return self;
        }
    }
}
