/*
 * Writes StartMission as a four-byte missionId after a reserved header slot, then goes back to
 * fill that slot with command id 110 and the payload length. Decoding reads the int back into a
 * new StartMission. A failed read is logged and gives null.
 */
namespace generated.com.albevex.orbix.messages.mission {

    using System;
    using Albevex.Common;
    using Albevex.Serialization;
    using Albevex.Ported.Netty;
    using ICommandSerializer = Albevex.Serialization.ICommandSerializer;
    using BinaryCommandHeaderUtils = Albevex.Serialization.BinaryCommandHeaderUtils;
    using BinarySerializeUtils = Albevex.Serialization.BinarySerializeUtils;
    using BinarySerializer = Albevex.Serialization.BinarySerializer;
    using NullSerializerStructureSerializer = Albevex.Serialization.NullSerializerStructureSerializer;
    public class StartMissionBinarySerializer:ICommandSerializer{
        internal Logger logger;
        internal BinarySerializer serializer;
        public  StartMissionBinarySerializer(Logger logger,BinarySerializer serializer){
            this.logger = logger;
            this.serializer = serializer;
        }
        public virtual void  serializeCommand(object objSelf,ChannelBuffer stream){
            StartMission self=(StartMission)objSelf;
            int lengthPosition=stream.writerIndex();
            stream.ensureWritableBytes(7);
            // Skips the seven reserved bytes; the header can only be written once the length is
            // known.
            stream.writerIndex(lengthPosition + 7);
            stream.writeInt(self.missionId);
            // Always 4 here, the size of missionId.
            int length=stream.writerIndex() - lengthPosition - 7;
            stream.markWriterIndex();
            stream.writerIndex(lengthPosition);
            BinaryCommandHeaderUtils.writeHeader(stream,110,length);
            // Puts the writer after missionId again so that later writes follow this command.
            stream.resetWriterIndex();
        }
        public virtual object  deserializeCommand(ChannelBuffer stream,short commandId,int length){
            StartMission self=new StartMission();
            stream.markReaderIndex();
            try{
                // commandId and length are not used; the int is read at the current reader
                // position.
                self.missionId = stream.readInt();
            }catch(System.Exception e){
                logger.error("in deserialization: " + e,e);
                logger.error("self: " + self);
                return null;
            }
            return self;
        }
    }
}
