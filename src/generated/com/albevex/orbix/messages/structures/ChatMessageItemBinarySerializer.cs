/*
 * Encodes a ChatMessageItem field by field: two ints, the clan name through
 * BinarySerializeUtils.writeUTF, the clan emblem as a 16-bit count followed by that many bytes,
 * the profile id, two more UTF strings, the league rank byte and the action code short.
 * deserializeStructure reads the same sequence in the same order, so any change to one side has to
 * be mirrored on the other. A failed read is logged and returns null.
 */
using System;
using Albevex.Common;
using Albevex.Serialization;
namespace generated.com.albevex.orbix.messages.structures
{
    public class ChatMessageItemBinarySerializer : Albevex.Serialization.IStructureSerializer
    {
        Logger logger;
        Albevex.Serialization.BinarySerializer serializer;

        public ChatMessageItemBinarySerializer(Logger logger, Albevex.Serialization.BinarySerializer serializer)
        {
            this.logger = logger;
            this.serializer = serializer;
        }

        public void serializeStructure(object objSelf, Albevex.Ported.Netty.ChannelBuffer stream)
        {
            var self = (ChatMessageItem)objSelf;

            stream.writeInt(self.date);
            stream.writeInt(self.clanId);
            BinarySerializeUtils.writeUTF(stream, self.clanName);
            // Null and empty emblems both write a count of 0, and the reader then builds an empty
            // array, so null does not survive a round trip. Example: a 4-byte emblem writes the
            // count 4 and then 4 bytes.
            int v0 = (self.clanEmblem != null ? self.clanEmblem.Length : 0);
            stream.writeShort((short)(v0 & 0xFFFF));
            if (v0 > 0)
            {
                for (int i = 0; i < v0; i++)
                {
                    var v1 = self.clanEmblem[i];
                    stream.writeByte(v1);
                }
            }
            stream.writeInt(self.profileId);
            BinarySerializeUtils.writeUTF(stream, self.profileName);
            BinarySerializeUtils.writeUTF(stream, self.text);
            stream.writeByte(self.leagueRank);
            stream.writeShort(self.actionCode);
        }

        public object deserializeStructure(Albevex.Ported.Netty.ChannelBuffer stream)
        {
            var self = new ChatMessageItem();

            try
            {
                self.date = stream.readInt();
                self.clanId = stream.readInt();
                self.clanName = BinarySerializeUtils.readUTF(stream);
                // The count is read as unsigned, so values from 0 to 65535 come back as written.
                var v0 = stream.readUnsignedShort();
                var v1 = new byte[v0];
                for (int i = 0; i < v0; i++)
                {
                    v1[i] = stream.readByte();
                }
                self.clanEmblem = v1;
                self.profileId = stream.readInt();
                self.profileName = BinarySerializeUtils.readUTF(stream);
                self.text = BinarySerializeUtils.readUTF(stream);
                self.leagueRank = stream.readByte();
                self.actionCode = stream.readShort();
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
            return (ChatMessageItem)deserializeStructure(stream);
        }
    }
}
