/*
 * Writes and reads the EnterAccount command as bytes in a ChannelBuffer, and hands the encoding of
 * each nested structure to serializers fetched from the shared BinarySerializer. serializeCommand
 * first reserves a 7-byte header slot. It then writes the payload fields in a fixed order and
 * finally goes back to fill the header with command id 10001 and the payload length.
 * deserializeCommand starts after the header and reads the same fields in the same order, so any
 * field added, removed or moved on one side must change on the other as well. Each structure array
 * is a 16-bit count followed by a 16-bit marker and a structure for every element.
 */
using System;

using Albevex.Ported;
using Albevex.Ported.Netty;

using generated.com.albevex.orbix.model;
using generated.com.albevex.orbix.clan.structures;
using generated.com.albevex.orbix.messages.structures;
using Albevex.Common;
using Albevex.Serialization;

namespace generated.com.albevex.orbix.messages.server {
    public class EnterAccountBinarySerializer : ICommandSerializer  { 
        private Logger logger;
        /// <summary>
        /// Supplies the serializer for each nested structure type to both directions, so nested
        /// layouts written here must match what is read back.
        /// </summary>
        private BinarySerializer serializer;
    
        public EnterAccountBinarySerializer(Logger logger, BinarySerializer serializer) {
            this.logger = logger;
            this.serializer = serializer;
        }
    
        /// <summary>
        /// An object that is not an EnterAccount throws InvalidCastException here, before any byte
        /// is written.
        /// </summary>
        public void serializeCommand(object objSelf, ChannelBuffer stream) {
            EnterAccount self = (EnterAccount) objSelf;
            
            // Remembers where the command starts and moves the writer past 7 bytes, which the
            // header fills once the payload length is known.
            int start = stream.writerIndex();
            stream.ensureWritableBytes(7);
            stream.writerIndex(start + 7);
            
            // A 16-bit 1 or 0 tells the reader whether a profile follows, so a null profile comes
            // back as null.
            if (self.userProfileStructure != null) {
                stream.writeShort(1);
                serializer.getStructureSerializer<UserProfileStructure, UserProfileStructure>().serializeStructure(self.userProfileStructure, stream);
            }else
                stream.writeShort(0);
            
            // A null array is written with count 0, so it comes back from deserializeCommand as an
            // empty array, not null. For example, three awards write the short 3, then a marker 1
            // and an award structure for each of them.
            int loginAwards = self.loginAwards == null ? 0 : self.loginAwards.Length;
            // Only the low 16 bits of the count are kept, and the reader reads them unsigned, so
            // counts from 0 to 65535 come back unchanged.
            stream.writeShort((short) (loginAwards & 0xffff));
            if (loginAwards > 0)
                for(int i = 0; i < loginAwards; ++i) {
                    LoginAwardStructure __itemValue = self.loginAwards[i];
                    // This marker is always 1, whatever the element holds, and the reader reads
                    // and discards it; chests below are the one list where the marker carries
                    // meaning.
                    stream.writeShort(1);
                    serializer.getStructureSerializer<LoginAwardStructure, LoginAwardStructure>().serializeStructure(__itemValue, stream);
                }
            
            stream.writeInt(self.serverTime);
            
            int attacks = self.attacks == null ? 0 : self.attacks.Length;
            stream.writeShort((short) (attacks & 0xffff));
            if (attacks > 0)
                for(int i = 0; i < attacks; ++i) {
                    BattleInfo __itemValue = self.attacks[i];
                    stream.writeShort(1);
                    serializer.getStructureSerializer<BattleInfo, BattleInfo>().serializeStructure(__itemValue, stream);
                }
            
            
            int invites = self.invites == null ? 0 : self.invites.Length;
            stream.writeShort((short) (invites & 0xffff));
            if (invites > 0)
                for(int i = 0; i < invites; ++i) {
                    InviteStructure __itemValue = self.invites[i];
                    stream.writeShort(1);
                    serializer.getStructureSerializer<InviteStructure, InviteStructure>().serializeStructure(__itemValue, stream);
                }
            
            int chat = self.chat == null ? 0 : self.chat.Length;
            stream.writeShort((short) (chat & 0xffff));
            if (chat > 0)
                for(int i = 0; i < chat; ++i) {
                    ChatMessageItem __itemValue = self.chat[i];
                    stream.writeShort(1);
                    serializer.getStructureSerializer<ChatMessageItem, ChatMessageItem>().serializeStructure(__itemValue, stream);
                }
            
            int inbox = self.inbox == null ? 0 : self.inbox.Length;
            stream.writeShort((short) (inbox & 0xffff));
            if (inbox > 0)
                for(int i = 0; i < inbox; ++i) {
                    ChatMessageItem __itemValue = self.inbox[i];
                    stream.writeShort(1);
                    serializer.getStructureSerializer<ChatMessageItem, ChatMessageItem>().serializeStructure(__itemValue, stream);
                }
            
            // Chest elements each get their own marker. A null entry writes 0 and no structure,
            // and the reader puts null back in that slot, so the array keeps its length and its
            // null positions.
            int chests = self.chests == null ? 0 : self.chests.Length;
            stream.writeShort((short) (chests & 0xffff));
            if (chests > 0)
                for(int i = 0; i < chests; ++i) {
                    ChestHeader __itemValue = self.chests[i];
                    if (__itemValue != null) {
                        stream.writeShort(1);
                        serializer.getStructureSerializer<ChestHeader, ChestHeader>().serializeStructure(__itemValue, stream);
                    }else
                        stream.writeShort(0);
                }
            
            // The session key, end-of-season time and rename byte follow the chest list in this
            // order, and the reader takes them back in the same order.
            BinarySerializeUtils.writeUTF(stream, self.sessionKey);
            stream.writeInt(self.endSeasonTime);
            stream.writeByte(self.renameAct);
            
            
            stream.writeShort(self.battleState);
            
            stream.writeLong(self.battleId);
            
            // dailyItems always gets marker 1, with no null check, and the reader skips that
            // marker and always reads a structure.
            stream.writeShort(1);
            serializer.getStructureSerializer<DailyItemsStructure, DailyItemsStructure>().serializeStructure(self.dailyItems, stream);
            
            BinarySerializeUtils.writeUTF(stream, self.authKey);
            
            // The length leaves out the 7 header bytes: with start 100 and end 357 it comes to
            // 250.
            int end = stream.writerIndex();
            int length = end - start - 7;
            // Saves the end position, writes the header at start, then puts the writer back at the
            // end so the next command is appended after this one. The header from writeHeader must
            // fit in the 7 reserved bytes or it would overwrite the payload.
            stream.markWriterIndex();
            stream.writerIndex(start);
            BinaryCommandHeaderUtils.writeHeader(stream, 10001, length);
            stream.resetWriterIndex();
        }
    
        /// <summary>
        /// Expects the stream at the first payload byte, after the header. Returns a new
        /// EnterAccount, or null if any read throws.
        /// </summary>
        public object deserializeCommand(ChannelBuffer stream, short commandId, int length) {
            EnterAccount self = new EnterAccount();
            
            stream.markReaderIndex();
            try {
                // Reads the presence marker first; 0 leaves the profile null and reads nothing
                // more for it.
                self.userProfileStructure = stream.readShort() != 0 ? (UserProfileStructure) (serializer.getStructureSerializer<UserProfileStructure, UserProfileStructure>().deserializeStructureAndConvert(stream)) : null;
                // Reading unsigned keeps a count of up to 65535 from turning negative. Each array
                // is allocated at exactly this size before its elements are read.
                int loginAwards = stream.readUnsignedShort();
                
                LoginAwardStructure[] ___loginAwards = new LoginAwardStructure[loginAwards];
                for(int i = 0; i < loginAwards; ++i) {
                    // Discards the per-element marker, which serializeCommand always writes as 1.
                    stream.readShort();
                    ___loginAwards[i] = (LoginAwardStructure) (serializer.getStructureSerializer<LoginAwardStructure, LoginAwardStructure>().deserializeStructureAndConvert(stream));
                }
                
                self.loginAwards = ___loginAwards;
                self.serverTime = stream.readInt();
                
                int attacks = stream.readUnsignedShort();
                
                BattleInfo[] ___attacks = new BattleInfo[attacks];
                for(int i = 0; i < attacks; ++i) {
                    stream.readShort();
                    ___attacks[i] = (BattleInfo) (serializer.getStructureSerializer<BattleInfo, BattleInfo>().deserializeStructureAndConvert(stream));
                }
                
                self.attacks = ___attacks;
                
                int invites = stream.readUnsignedShort();
                
                InviteStructure[] ___invites = new InviteStructure[invites];
                for(int i = 0; i < invites; ++i) {
                    stream.readShort();
                    ___invites[i] = (InviteStructure) (serializer.getStructureSerializer<InviteStructure, InviteStructure>().deserializeStructureAndConvert(stream));
                }
                
                self.invites = ___invites;
                
                int chat = stream.readUnsignedShort();
                
                ChatMessageItem[] ___chat = new ChatMessageItem[chat];
                for(int i = 0; i < chat; ++i) {
                    stream.readShort();
                    ___chat[i] = (ChatMessageItem) (serializer.getStructureSerializer<ChatMessageItem, ChatMessageItem>().deserializeStructureAndConvert(stream));
                }
                
                self.chat = ___chat;
                
                int inbox = stream.readUnsignedShort();
                
                ChatMessageItem[] ___inbox = new ChatMessageItem[inbox];
                for(int i = 0; i < inbox; ++i) {
                    stream.readShort();
                    ___inbox[i] = (ChatMessageItem) (serializer.getStructureSerializer<ChatMessageItem, ChatMessageItem>().deserializeStructureAndConvert(stream));
                }
                
                self.inbox = ___inbox;
                
                int chests = stream.readUnsignedShort();
                
                ChestHeader[] ___chests = new ChestHeader[chests];
                for(int i = 0; i < chests; ++i) {
                    // Here the marker matters: 0 leaves the slot null, and any other value reads a
                    // ChestHeader.
                    ___chests[i] = stream.readShort() != 0 ? (ChestHeader) (serializer.getStructureSerializer<ChestHeader, ChestHeader>().deserializeStructureAndConvert(stream)) : null;
                }
                
                self.chests = ___chests;
                self.sessionKey = BinarySerializeUtils.readUTF(stream);
                self.endSeasonTime = stream.readInt();
                self.renameAct = stream.readByte();
                
                short var_battleState = stream.readShort();
                self.battleState = var_battleState;
                
                long var_battleId = stream.readLong();
                self.battleId = var_battleId;
                
                stream.readShort();
                self.dailyItems = (DailyItemsStructure) (serializer.getStructureSerializer<DailyItemsStructure, DailyItemsStructure>().deserializeStructureAndConvert(stream));
                self.authKey = BinarySerializeUtils.readUTF(stream);
                return self;
            }catch(Exception e) {
                // Any exception from a read or a nested deserializer is logged along with the
                // partly filled object, and then becomes a null return instead of being rethrown.
                logger.error("in deserialization: " + e.ToString(), e);
                logger.error("self: " + self);
            }
            return null;
        }
    }
    
}
