/*
 * Encodes StartMissionResponse as a short status, a writeUTF error string, an eight-byte battleId
 * and a MissionPlanetStructure. These are written after a reserved seven-byte slot, which is then
 * filled with the header for command id 10110 and the payload length. Decoding reads the fields
 * back in the same order, skipping the structure flag. If anything throws, the error is logged and
 * the result is null.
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
    using MissionPlanetStructure = generated.com.albevex.orbix.messages.structures.MissionPlanetStructure;
    public class StartMissionResponseBinarySerializer:ICommandSerializer{
        internal Logger logger;
        internal BinarySerializer serializer;
        public  StartMissionResponseBinarySerializer(Logger logger,BinarySerializer serializer){
            this.logger = logger;
            this.serializer = serializer;
        }
        public virtual void  serializeCommand(object objSelf,ChannelBuffer stream){
            StartMissionResponse self=(StartMissionResponse)objSelf;
            int lengthPosition=stream.writerIndex();
            stream.ensureWritableBytes(7);
            stream.writerIndex(lengthPosition + 7);
            stream.writeShort(self.status);
            BinarySerializeUtils.writeUTF(stream,self.errors);
            // Eight bytes, matching readLong on the decoding side.
            stream.writeLong(self.battleId);
            // mission gets a fixed flag of 1, unlike the optional structures in other serializers,
            // which write 0 for null.
            stream.writeShort(1);
            serializer.getStructureSerializer<MissionPlanetStructure, MissionPlanetStructure>().serializeStructure(self.mission,stream);
            // Counts status, errors, battleId, the flag and the structure, but not the header
            // slot.
            int length=stream.writerIndex() - lengthPosition - 7;
            stream.markWriterIndex();
            stream.writerIndex(lengthPosition);
            BinaryCommandHeaderUtils.writeHeader(stream,10110,length);
            stream.resetWriterIndex();
        }
        public virtual object  deserializeCommand(ChannelBuffer stream,short commandId,int length){
            StartMissionResponse self=new StartMissionResponse();
            stream.markReaderIndex();
            try{
                short temp147=stream.readShort();
                self.status = temp147;
                self.errors = BinarySerializeUtils.readUTF(stream);
                long temp148=stream.readLong();
                self.battleId = temp148;
                // The flag is read only to move past it; the structure is decoded regardless of
                // its value.
                stream.readShort();
                // If this throws, status, errors and battleId are already set on the object
                // printed in the error log.
                self.mission = (MissionPlanetStructure)serializer.getStructureSerializer<MissionPlanetStructure, MissionPlanetStructure>().deserializeStructureAndConvert(stream);
            }catch(System.Exception e){
                logger.error("in deserialization: " + e,e);
                logger.error("self: " + self);
                return null;
            }
            return self;
        }
    }
}
