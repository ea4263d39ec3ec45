using System;
using Albevex.Common;
using Albevex.Serialization;
using Albevex.Ported.Netty;
namespace generated.com.albevex.orbix.messages.structures
{
    /// <summary>
    /// A battle deck made of a byte id and an array of DeckItem structures.
    /// </summary>
    public class BattleDeck : BasicStructure
    {
        public BattleDeck() { }
		public System.Byte id;
		public DeckItem[] items;

            public System.Byte getId() { return id; }
            public void setId(System.Byte id) { this.id = id; }
            public DeckItem[] getItems() { return items; }
            public void setItems(DeckItem[] items) { this.items = items; }
        public override string ToString() { return "{"
		+ "\"id\": " + id
		+ ", \"items\": " + BinarySerializeUtils.arrayToString(items as object[])
		+ "}"

        ;}
    }
    /// <summary>
    /// Wire layout is a byte id, then a 16-bit item count, then each item as a marker short
    /// followed by its DeckItem body.
    /// </summary>
    public class BattleDeckBinarySerializer : IStructureSerializer
    {
        private Logger logger;
        private BinarySerializer serializer;

        public BattleDeckBinarySerializer(Logger logger, BinarySerializer serializer)
        {
            this.logger = logger;
            this.serializer = serializer;
        }

        public void serializeStructure(object objSelf, ChannelBuffer stream)
        {
        
                    BattleDeck self = (BattleDeck)objSelf;
        
        
        
        //writing id
        stream.writeByte(self.id);
        
        //writing items
        int lengthOfitems = self.items != null ? self.items.Length : 0;
        // A null items array is written as count 0 and is read back as an empty array. The count
        // is masked to 16 bits.
        stream.writeShort((short)(lengthOfitems & 0xffff));
        if (lengthOfitems > 0) {
        for (int i = 0; i < lengthOfitems; i++) {
        DeckItem item = self.items[i];
        // Marker short before each item; the reader skips it.
        stream.writeShort(1);
        serializer.getStructureSerializer<DeckItem,DeckItem>().serializeStructure(item, stream);
        }
        }
        
        }
        /// <summary>
        /// Reads the id and then the items in the order they were written. Any exception is logged
        /// and null is returned.
        /// </summary>
        public object deserializeStructure(ChannelBuffer stream)
        {
        
                    BattleDeck self = new BattleDeck();
        
        
        try
        {
            
        
        //reading id
        System.Byte id = stream.readByte();
        self.id = id;
        
        //reading items
        int lengthOfitems = (int)stream.readUnsignedShort();
        DeckItem[] items = new DeckItem[lengthOfitems];
        for (int i = 0; i < lengthOfitems; i++) {
        // Discards the per-item marker short.
        stream.readShort();
        items[i] = (DeckItem)serializer.getStructureSerializer<DeckItem,DeckItem>().deserializeStructure(stream);
        }
        self.items = items;
        
        
            return self;
        }
        catch (Exception e)
        {
            logger.error("in deserialization: " + e, e);
            logger.error("self: " + self);
        }
        return null;
        }
        public object deserializeStructureAndConvert(ChannelBuffer stream)
        {
            return (BattleDeck)this.deserializeStructure(stream);
        }
    }
}
