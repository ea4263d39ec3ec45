/*
 * Writes a Chest as chestTypeId, townhallLevel and openFinishTime, then four int arrays
 * (resources, unitCards, spellCards, weaponCards), each as a 16-bit count followed by its ints,
 * then islandsCards and gems. deserializeStructure walks exactly the same layout, allocating each
 * array from its count before filling it. The order of the four array blocks is the only thing
 * that tells them apart on the stream, since none carries a tag. On any exception the partly built
 * chest is logged and null is returned.
 */
using System;
using Albevex.Common;
using Albevex.Serialization;
namespace generated.com.albevex.orbix.messages.structures
{
    public class ChestBinarySerializer : Albevex.Serialization.IStructureSerializer
    {
        Logger logger;
        Albevex.Serialization.BinarySerializer serializer;

        public ChestBinarySerializer(Logger logger, Albevex.Serialization.BinarySerializer serializer)
        {
            this.logger = logger;
            this.serializer = serializer;
        }

        public void serializeStructure(object objSelf, Albevex.Ported.Netty.ChannelBuffer stream)
        {
            var self = (Chest)objSelf;

            stream.writeInt(self.chestTypeId);
            stream.writeInt(self.townhallLevel);
            stream.writeInt(self.openFinishTime);
            // A null array counts as 0 elements. The count is masked to 16 bits and the reader
            // takes it as unsigned, so lengths must stay within 65535 to read back as written.
            // Example: resources = [10, 20] with the other arrays empty gives 12 header bytes, 2 +
            // 8 for resources, 2 for each of the three empty arrays and 8 for the trailing ints,
            // 36 bytes in all.
            int v0 = (self.resources != null ? self.resources.Length : 0);
            stream.writeShort((short)(v0 & 0xFFFF));
            if (v0 > 0)
            {
                for (int i = 0; i < v0; i++)
                {
                    var v1 = self.resources[i];
                    stream.writeInt(v1);
                }
            }
            int v2 = (self.unitCards != null ? self.unitCards.Length : 0);
            stream.writeShort((short)(v2 & 0xFFFF));
            if (v2 > 0)
            {
                for (int i = 0; i < v2; i++)
                {
                    var v3 = self.unitCards[i];
                    stream.writeInt(v3);
                }
            }
            int v4 = (self.spellCards != null ? self.spellCards.Length : 0);
            stream.writeShort((short)(v4 & 0xFFFF));
            if (v4 > 0)
            {
                for (int i = 0; i < v4; i++)
                {
                    var v5 = self.spellCards[i];
                    stream.writeInt(v5);
                }
            }
            int v6 = (self.weaponCards != null ? self.weaponCards.Length : 0);
            stream.writeShort((short)(v6 & 0xFFFF));
            if (v6 > 0)
            {
                for (int i = 0; i < v6; i++)
                {
                    var v7 = self.weaponCards[i];
                    stream.writeInt(v7);
                }
            }
            stream.writeInt(self.islandsCards);
            stream.writeInt(self.gems);
        }

        public object deserializeStructure(Albevex.Ported.Netty.ChannelBuffer stream)
        {
            var self = new Chest();

            try
            {
                self.chestTypeId = stream.readInt();
                self.townhallLevel = stream.readInt();
                self.openFinishTime = stream.readInt();
                // Each block reads its count first. If the stream ends before all the promised
                // ints arrive, readInt throws and the whole chest is discarded.
                var v0 = stream.readUnsignedShort();
                var v1 = new int[v0];
                for (int i = 0; i < v0; i++)
                {
                    v1[i] = stream.readInt();
                }
                self.resources = v1;
                var v2 = stream.readUnsignedShort();
                var v3 = new int[v2];
                for (int i = 0; i < v2; i++)
                {
                    v3[i] = stream.readInt();
                }
                self.unitCards = v3;
                var v4 = stream.readUnsignedShort();
                var v5 = new int[v4];
                for (int i = 0; i < v4; i++)
                {
                    v5[i] = stream.readInt();
                }
                self.spellCards = v5;
                var v6 = stream.readUnsignedShort();
                var v7 = new int[v6];
                for (int i = 0; i < v6; i++)
                {
                    v7[i] = stream.readInt();
                }
                self.weaponCards = v7;
                self.islandsCards = stream.readInt();
                self.gems = stream.readInt();
                return self;
            }
            catch (Exception e) 
            {
                logger.error("in deserialization: " + e, e);
                logger.error("self: " + self);
            }

            return null;
        }

        /// <summary>
        /// Returns null when deserializeStructure failed, since casting null succeeds.
        /// </summary>
        public object deserializeStructureAndConvert(Albevex.Ported.Netty.ChannelBuffer stream)
        {
            return (Chest)deserializeStructure(stream);
        }
    }
}
