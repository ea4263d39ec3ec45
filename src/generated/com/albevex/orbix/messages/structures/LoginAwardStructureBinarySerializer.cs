/*
 * Encodes a LoginAwardStructure in this order: a short award type, a 16-bit count of awards, then
 * each award as a short marker followed by the GenericAwardStructure serializer's output, and
 * finally the attach string as UTF. The element serializer is looked up from the shared
 * BinarySerializer, so the element layout lives in its own class. Decoding reads the same sequence
 * into a new instance.
 */
using System;
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;

namespace generated.com.albevex.orbix.messages.structures
{
    public class LoginAwardStructureBinarySerializer : IStructureSerializer
    {
        private Logger logger;
        private BinarySerializer serializer;

        public LoginAwardStructureBinarySerializer(Logger logger, BinarySerializer serializer)
        {
            this.logger = logger;
            this.serializer = serializer;
        }

        public void serializeStructure(object objSelf, ChannelBuffer stream)
        {
            LoginAwardStructure self = (LoginAwardStructure)objSelf;

            stream.writeShort(self.awardType);
            {
                // A null awards array is written as count 0, so on read null and empty look the
                // same.
                var array_length = self.awards == null ? 0 : self.awards.Length;
                // The count is written as 16 bits and read back unsigned, so counts from 0 to
                // 65535 come back unchanged.
                stream.writeShort((short)(array_length & 0xffff));

                if (array_length > 0)
                {
                    for (var i = 0; i < array_length; i++)
                    {
                        GenericAwardStructure item = self.awards[i];
                        // The short 1 goes before each element, and deserializeStructure reads and
                        // discards one short before each element.
                        stream.writeShort(1);
                        serializer.getStructureSerializer<GenericAwardStructure, GenericAwardStructure>().serializeStructure(item, stream);
                    }
                }
            }
            BinarySerializeUtils.writeUTF(stream, self.attach);
        }

        public object deserializeStructure(ChannelBuffer stream)
        {
            LoginAwardStructure self = new LoginAwardStructure();

            try
            {
                self.awardType = stream.readShort();
                {
                    // The count is read unsigned, so the wire value 0xFFFF gives 65535, not -1.
                    int array_length = stream.readUnsignedShort();
                    GenericAwardStructure[] array = new GenericAwardStructure[array_length];
                    for (int i = 0; i < array_length; i++)
                    {
                        stream.readShort(); //type
                        // The element serializer returns null on its own failure instead of
                        // throwing, so the null is stored in this slot and the loop continues.
                        array[i] = (GenericAwardStructure)serializer.getStructureSerializer<GenericAwardStructure, GenericAwardStructure>().deserializeStructure(stream);
                    }
                    self.awards = array;
                }
                // The attach string comes after all the awards, matching the write order.
                self.attach = BinarySerializeUtils.readUTF(stream);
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
            return (LoginAwardStructure)deserializeStructure(stream);
        }

    }
}
