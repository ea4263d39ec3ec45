/*
 * Serializes a DeckItem as a short deckType followed by a byte typeId, three bytes per item, and
 * reads them back in that order. Any exception while reading is logged along with the partly
 * filled item, and null is returned in place of the item.
 */
using System;
using Albevex.Common;
using Albevex.Serialization;
namespace generated.com.albevex.orbix.messages.structures
{
    public class DeckItemBinarySerializer : Albevex.Serialization.IStructureSerializer
    {
        Logger logger;
        Albevex.Serialization.BinarySerializer serializer;

        public DeckItemBinarySerializer(Logger logger, Albevex.Serialization.BinarySerializer serializer)
        {
            this.logger = logger;
            this.serializer = serializer;
        }

        public void serializeStructure(object objSelf, Albevex.Ported.Netty.ChannelBuffer stream)
        {
            var self = (DeckItem)objSelf;

            stream.writeShort(self.deckType);
            stream.writeByte(self.typeId);
        }

        public object deserializeStructure(Albevex.Ported.Netty.ChannelBuffer stream)
        {
            var self = new DeckItem();

            try
            {
                // deckType comes first on the stream; swapping these two reads would misalign
                // every byte that follows.
                var v0 = stream.readShort();
                self.deckType = v0;
                self.typeId = stream.readByte();
                return self;
            }
            catch (Exception e) 
            {
                logger.error("in deserialization: " + e, e);
                logger.error("self: " + self);
            }

            return null;
        }

        public object deserializeStructureAndConvert(Albevex.Ported.Netty.ChannelBuffer stream)
        {
            return (DeckItem)deserializeStructure(stream);
        }
    }
}
