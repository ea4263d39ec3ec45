/*
 * Encodes AttackAgressorPlanetPVPResponse for command id 10092. The payload is a short status,
 * then errors via writeUTF, then a flag and optional UserProfileStructure for profile, then the
 * same for enemyProfile, then battleId as a long and winCups and defeatCups as ints. It is written
 * past a reserved seven-byte slot and measured; the header is then written into that slot before
 * the writer returns to the payload's end. Decoding mirrors the sequence with a fresh object per
 * call, and returns null after logging any exception.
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
    using UserProfileStructure = generated.com.albevex.orbix.model.UserProfileStructure;
    public class AttackAgressorPlanetPVPResponseBinarySerializer:ICommandSerializer{
        internal Logger logger;
        internal BinarySerializer serializer;
        public  AttackAgressorPlanetPVPResponseBinarySerializer(Logger logger,BinarySerializer serializer){
            this.logger = logger;
            this.serializer = serializer;
        }
        public virtual void  serializeCommand(object objSelf,ChannelBuffer stream){
            AttackAgressorPlanetPVPResponse self=(AttackAgressorPlanetPVPResponse)objSelf;
            int lengthPosition=stream.writerIndex();
            stream.ensureWritableBytes(7);
            stream.writerIndex(lengthPosition + 7);
            stream.writeShort(self.status);
            BinarySerializeUtils.writeUTF(stream,self.errors);
            // Writes flag 1 then the structure, or flag 0 alone, so the reader knows whether to
            // decode a profile.
            if((self.profile != null))
            {
                stream.writeShort(1);
                serializer.getStructureSerializer<UserProfileStructure, UserProfileStructure>().serializeStructure(self.profile,stream);
            }
            else
            {
                stream.writeShort(0);
            }
            // enemyProfile uses the same flag scheme on its own, so either, both or neither
            // profile can be absent.
            if((self.enemyProfile != null))
            {
                stream.writeShort(1);
                serializer.getStructureSerializer<UserProfileStructure, UserProfileStructure>().serializeStructure(self.enemyProfile,stream);
            }
            else
            {
                stream.writeShort(0);
            }
            // The three fixed fields add 8 + 4 + 4 = 16 bytes after the profiles.
            stream.writeLong(self.battleId);
            stream.writeInt(self.winCups);
            stream.writeInt(self.defeatCups);
            // With both profiles null, the payload is 2 bytes for status, plus the errors
            // encoding, plus 2 + 2 for the flags, plus 16.
            int length=stream.writerIndex() - lengthPosition - 7;
            stream.markWriterIndex();
            stream.writerIndex(lengthPosition);
            BinaryCommandHeaderUtils.writeHeader(stream,10092,length);
            stream.resetWriterIndex();
        }
        public virtual object  deserializeCommand(ChannelBuffer stream,short commandId,int length){
            AttackAgressorPlanetPVPResponse self=new AttackAgressorPlanetPVPResponse();
            stream.markReaderIndex();
            try{
                short temp267=stream.readShort();
                self.status = temp267;
                self.errors = BinarySerializeUtils.readUTF(stream);
                // Any nonzero flag triggers structure decoding; 0 yields null and reads no further
                // bytes for this field.
                self.profile = (stream.readShort() != 0)?((UserProfileStructure)serializer.getStructureSerializer<UserProfileStructure, UserProfileStructure>().deserializeStructureAndConvert(stream)):null;
                // Must be read after profile, because the profile's bytes sit between the two
                // flags.
                self.enemyProfile = (stream.readShort() != 0)?((UserProfileStructure)serializer.getStructureSerializer<UserProfileStructure, UserProfileStructure>().deserializeStructureAndConvert(stream)):null;
                // Read in the order written: battleId, then winCups, then defeatCups.
                long temp391=stream.readLong();
                self.battleId = temp391;
                int temp392=stream.readInt();
                self.winCups = temp392;
                int temp393=stream.readInt();
                self.defeatCups = temp393;
            }catch(System.Exception e){
                logger.error("in deserialization: " + e,e);
                logger.error("self: " + self);
                return null;
            }
            return self;
        }
    }
}
