/*
 * Encodes AttackResultMission as an int mission id, then a 16-bit presence flag followed by an
 * AttackResultPVPStructure when present, then one byte for the boss flag. All of this sits behind
 * a header with command id 112, filled in once the payload length is known. The nested structure
 * goes through the structure serializer obtained from the shared BinarySerializer, so both
 * directions depend on it for AttackResultPVPStructure. Decoding reads the same fields in the same
 * order; any exception is logged and yields null.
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
    using AttackResultPVPStructure = generated.com.albevex.orbix.messages.structures.AttackResultPVPStructure;
    public class AttackResultMissionBinarySerializer:ICommandSerializer{
        internal Logger logger;
        internal BinarySerializer serializer;
        public  AttackResultMissionBinarySerializer(Logger logger,BinarySerializer serializer){
            this.logger = logger;
            this.serializer = serializer;
        }
        public virtual void  serializeCommand(object objSelf,ChannelBuffer stream){
            AttackResultMission self=(AttackResultMission)objSelf;
            int lengthPosition=stream.writerIndex();
            stream.ensureWritableBytes(7);
            stream.writerIndex(lengthPosition + 7);
            stream.writeInt(self.missionId);
            // A short of 1 or 0 tells the reader whether structure bytes follow, which lets a null
            // attackResult round-trip as null.
            if((self.attackResult != null))
            {
                stream.writeShort(1);
                serializer.getStructureSerializer<AttackResultPVPStructure, AttackResultPVPStructure>().serializeStructure(self.attackResult,stream);
            }
            else
            {
                stream.writeShort(0);
            }
            // True becomes 255 and false becomes 0.
            stream.writeByte((self.bossMissionComplete)?((byte)255):((byte)0));
            // With a null attackResult the payload is 4 + 2 + 1 = 7 bytes.
            int length=stream.writerIndex() - lengthPosition - 7;
            stream.markWriterIndex();
            stream.writerIndex(lengthPosition);
            BinaryCommandHeaderUtils.writeHeader(stream,112,length);
            stream.resetWriterIndex();
        }
        public virtual object  deserializeCommand(ChannelBuffer stream,short commandId,int length){
            AttackResultMission self=new AttackResultMission();
            stream.markReaderIndex();
            try{
                self.missionId = stream.readInt();
                // The flag short is always consumed. Any nonzero value means structure bytes
                // follow; 0 gives null and reads nothing more for this field.
                self.attackResult = (stream.readShort() != 0)?((AttackResultPVPStructure)serializer.getStructureSerializer<AttackResultPVPStructure, AttackResultPVPStructure>().deserializeStructureAndConvert(stream)):null;
                // Any nonzero byte reads back as true, so 255, 1 or 7 all give true.
                self.bossMissionComplete = !(stream.readByte() == 0);
            }catch(System.Exception e){
                logger.error("in deserialization: " + e,e);
                logger.error("self: " + self);
                return null;
            }
            return self;
        }
    }
}
