/*
 * Serializes a MissionMeta into a ChannelBuffer in this order: int id, one byte for passed, int
 * attempt, int stars, then a 16-bit chest count. Each chest follows as a short marker and the
 * ChestInfo serializer's output. deserializeStructure reads the same sequence into a fresh
 * MissionMeta, fetching the ChestInfo serializer from the shared BinarySerializer. If an exception
 * is thrown, the partial object is logged and null is returned.
 */
using System;
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;

namespace generated.com.albevex.orbix.messages.structures
{
    public class MissionMetaBinarySerializer : IStructureSerializer
    {
        private Logger logger;
        private BinarySerializer serializer;

        public MissionMetaBinarySerializer(Logger logger, BinarySerializer serializer)
        {
            this.logger = logger;
            this.serializer = serializer;
        }

        public void serializeStructure(object objSelf, ChannelBuffer stream)
        {
            MissionMeta self = (MissionMeta)objSelf;

            stream.writeInt(self.id);
            // True is written as 0xFF and false as 0. The reader treats any nonzero byte as true,
            // so 0x01 would also decode as true.
            stream.writeByte(self.passed ? (byte)0xFF : (byte)0);
            stream.writeInt(self.attempt);
            stream.writeInt(self.stars);
            {
                // A null chests array and an empty one both write count 0.
                var array_length = self.chests == null ? 0 : self.chests.Length;
                // The reader takes this count as unsigned, so up to 65535 chests come back
                // unchanged.
                stream.writeShort((short)(array_length & 0xffff));

                if (array_length > 0)
                {
                    for (var i = 0; i < array_length; i++)
                    {
                        ChestInfo item = self.chests[i];
                        // This short goes before every element and is skipped on read, so the
                        // writer and reader must keep it in step.
                        stream.writeShort(1);
                        serializer.getStructureSerializer<ChestInfo, ChestInfo>().serializeStructure(item, stream);
                    }
                }
            }
        }

        public object deserializeStructure(ChannelBuffer stream)
        {
            MissionMeta self = new MissionMeta();

            try
            {
                self.id = stream.readInt();
                // Any nonzero byte gives true. For example, 0xFF and 0x01 both decode as passed.
                self.passed = stream.readByte() == 0 ? false : true;
                self.attempt = stream.readInt();
                self.stars = stream.readInt();
                {
                    // Example: the bytes 00 02 give two elements, and each one is read as a
                    // skipped short followed by a ChestInfo.
                    int array_length = stream.readUnsignedShort();
                    ChestInfo[] array = new ChestInfo[array_length];
                    for (int i = 0; i < array_length; i++)
                    {
                        stream.readShort(); //type
                        // The ChestInfo serializer returns null on its own failure, which leaves a
                        // null entry in the array.
                        array[i] = (ChestInfo)serializer.getStructureSerializer<ChestInfo, ChestInfo>().deserializeStructure(stream);
                    }
                    self.chests = array;
                }
                return self;
            }
            catch (Exception ex)
            {
                logger.error("in deserialization: " + ex, ex);
                logger.error("self: " + self);
            }

            return null;
        }
        public Object deserializeStructureAndConvert(ChannelBuffer stream)
        {
            return (MissionMeta)deserializeStructure(stream);
        }

    }
}
