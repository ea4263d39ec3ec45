/*
 * Encodes GetMissionsResponse as a short status, a writeUTF string and a counted list of
 * MissionMeta structures. Each structure is preceded by a flag of 1 and written by the MissionMeta
 * structure serializer from the shared BinarySerializer. The payload goes after a seven-byte slot.
 * The header is then written into that slot with command id 10111, which is 10000 above the
 * GetMissions id 111, and the measured length. Decoding reads status, errors and the list in the
 * same order, and returns null after logging on any exception.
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
    using MissionMeta = generated.com.albevex.orbix.messages.structures.MissionMeta;
    public class GetMissionsResponseBinarySerializer:ICommandSerializer{
        internal Logger logger;
        internal BinarySerializer serializer;
        public  GetMissionsResponseBinarySerializer(Logger logger,BinarySerializer serializer){
            this.logger = logger;
            this.serializer = serializer;
        }
        public virtual void  serializeCommand(object objSelf,ChannelBuffer stream){
            GetMissionsResponse self=(GetMissionsResponse)objSelf;
            int lengthPosition=stream.writerIndex();
            stream.ensureWritableBytes(7);
            stream.writerIndex(lengthPosition + 7);
            stream.writeShort(self.status);
            BinarySerializeUtils.writeUTF(stream,self.errors);
            // A null missions array is treated as zero entries and read back as an empty array.
            int length=(self.missions != null)?self.missions.Length:0;
            // Only the low 16 bits are kept; readUnsignedShort on the decoding side accepts 0 to
            // 65535.
            stream.writeShort((short)(length & 0xFFFF));
            if(length > 0)
            {
                for(int i=0; i < length; i++)
                {
                    MissionMeta structureself=self.missions[i];
                    // The flag is always 1 here, and the decoder discards it without testing it.
                    stream.writeShort(1);
                    serializer.getStructureSerializer<MissionMeta, MissionMeta>().serializeStructure(structureself,stream);
                }
            }
            // Covers everything written after the reserved slot: 2 bytes for status, the encoded
            // errors, 2 for the count and each flagged structure.
            int length65=stream.writerIndex() - lengthPosition - 7;
            // Marks the payload's end so the writer can return to it after writing the header at
            // lengthPosition.
            stream.markWriterIndex();
            stream.writerIndex(lengthPosition);
            BinaryCommandHeaderUtils.writeHeader(stream,10111,length65);
            stream.resetWriterIndex();
        }
        public virtual object  deserializeCommand(ChannelBuffer stream,short commandId,int length){
            GetMissionsResponse self=new GetMissionsResponse();
            stream.markReaderIndex();
            try{
                short temp89=stream.readShort();
                self.status = temp89;
                self.errors = BinarySerializeUtils.readUTF(stream);
                int length90=stream.readUnsignedShort();
                // Allocated at the stated count before any element is read; if an exception occurs
                // partway, self.missions stays unset.
                MissionMeta[] val90=new MissionMeta[length90];
                for(int i=0; i < length90; i++)
                {
                    stream.readShort();
                    val90[i] = (MissionMeta)serializer.getStructureSerializer<MissionMeta, MissionMeta>().deserializeStructureAndConvert(stream);
                }
                self.missions = val90;
            }catch(System.Exception e){
                logger.error("in deserialization: " + e,e);
                logger.error("self: " + self);
                return null;
            }
            return self;
        }
    }
}
