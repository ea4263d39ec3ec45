/*
 * Encodes AttackResultMissionResponse after a reserved header slot. The payload is a short status,
 * the errors string through BinarySerializeUtils.writeUTF, a counted list of ints and a counted
 * list of GenericAwardStructure entries. The header is then filled in with command id 10112 and
 * the payload length. Decoding walks the same sequence, building arrays sized by each unsigned
 * count. A null array is written as an empty one, so the reader cannot tell null from empty. Any
 * exception while decoding is logged with the partly filled response, and null is returned.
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
    using GenericAwardStructure = generated.com.albevex.orbix.messages.structures.GenericAwardStructure;
    public class AttackResultMissionResponseBinarySerializer:ICommandSerializer{
        internal Logger logger;
        internal BinarySerializer serializer;
        public  AttackResultMissionResponseBinarySerializer(Logger logger,BinarySerializer serializer){
            this.logger = logger;
            this.serializer = serializer;
        }
        public virtual void  serializeCommand(object objSelf,ChannelBuffer stream){
            AttackResultMissionResponse self=(AttackResultMissionResponse)objSelf;
            int lengthPosition=stream.writerIndex();
            stream.ensureWritableBytes(7);
            stream.writerIndex(lengthPosition + 7);
            stream.writeShort(self.status);
            BinarySerializeUtils.writeUTF(stream,self.errors);
            // A null grantedChests counts as 0 entries.
            int length=(self.grantedChests != null)?self.grantedChests.Length:0;
            // The count is cut to its low 16 bits and read back as unsigned, so 0 to 65535
            // round-trips. A count of 65536 would be written as 0 while all 65536 ints still
            // followed.
            stream.writeShort((short)(length & 0xFFFF));
            if(length > 0)
            {
                for(int i=0; i < length; i++)
                {
                    int val=self.grantedChests[i];
                    // Each entry takes four bytes, so three entries add 2 + 12 = 14 bytes
                    // including the count.
                    stream.writeInt(val);
                }
            }
            int length9=(self.awards != null)?self.awards.Length:0;
            stream.writeShort((short)(length9 & 0xFFFF));
            if(length9 > 0)
            {
                for(int i=0; i < length9; i++)
                {
                    GenericAwardStructure structureself9=self.awards[i];
                    // Every element is preceded by a flag of 1, which the reader consumes without
                    // inspecting.
                    stream.writeShort(1);
                    serializer.getStructureSerializer<GenericAwardStructure, GenericAwardStructure>().serializeStructure(structureself9,stream);
                }
            }
            // The length excludes the seven reserved header bytes.
            int length40=stream.writerIndex() - lengthPosition - 7;
            stream.markWriterIndex();
            stream.writerIndex(lengthPosition);
            BinaryCommandHeaderUtils.writeHeader(stream,10112,length40);
            stream.resetWriterIndex();
        }
        public virtual object  deserializeCommand(ChannelBuffer stream,short commandId,int length){
            AttackResultMissionResponse self=new AttackResultMissionResponse();
            stream.markReaderIndex();
            try{
                short temp95=stream.readShort();
                self.status = temp95;
                self.errors = BinarySerializeUtils.readUTF(stream);
                // Read as unsigned so that counts above 32767 do not come out negative.
                int length96=stream.readUnsignedShort();
                int[] val96=new int[length96];
                for(int i=0; i < length96; i++)
                {
                    // Ints come back in the order they were written.
                    val96[i] = stream.readInt();
                }
                self.grantedChests = val96;
                int length143=stream.readUnsignedShort();
                GenericAwardStructure[] val143=new GenericAwardStructure[length143];
                for(int i=0; i < length143; i++)
                {
                    // Discards the per-element flag that was written as 1.
                    stream.readShort();
                    val143[i] = (GenericAwardStructure)serializer.getStructureSerializer<GenericAwardStructure, GenericAwardStructure>().deserializeStructureAndConvert(stream);
                }
                self.awards = val143;
            }catch(System.Exception e){
                logger.error("in deserialization: " + e,e);
                logger.error("self: " + self);
                return null;
            }
            return self;
        }
    }
}
