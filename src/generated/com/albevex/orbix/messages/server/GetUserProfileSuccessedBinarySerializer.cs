/*
 * Serializes GetUserProfileSuccessed into a ChannelBuffer and back. The writer first reserves a
 * 7-byte header and writes an optional profile behind a 16-bit marker. It then writes the help
 * list as a 16-bit count with a marker and a HelpStructure per entry, followed by myHelpEnergy and
 * myHelpEnergyDelay as 32-bit ints. Last, it writes id 10004 and the payload length into the
 * header. The reader walks the same layout from the first payload byte and returns null if any
 * step throws.
 */
using System;

using Albevex.Ported;
using Albevex.Ported.Netty;

using generated.com.albevex.orbix.model;
using generated.com.albevex.orbix.messages.structures;
using Albevex.Common;
using Albevex.Serialization;

namespace generated.com.albevex.orbix.messages.server {
    public class GetUserProfileSuccessedBinarySerializer : ICommandSerializer  { 
        private Logger logger;
        private BinarySerializer serializer;
    
        public GetUserProfileSuccessedBinarySerializer(Logger logger, BinarySerializer serializer) {
            this.logger = logger;
            this.serializer = serializer;
        }
    
        public void serializeCommand(object objSelf, ChannelBuffer stream) {
            GetUserProfileSuccessed self = (GetUserProfileSuccessed) objSelf;
            
            int start = stream.writerIndex();
            stream.ensureWritableBytes(7);
            stream.writerIndex(start + 7);
            
            // Marker 1 means a profile follows and 0 means null; the reader checks this marker and
            // skips the profile read on 0.
            if (self.userProfileStructure != null) {
                stream.writeShort(1);
                serializer.getStructureSerializer<UserProfileStructure, UserProfileStructure>().serializeStructure(self.userProfileStructure, stream);
            }else
                stream.writeShort(0);
            // null writes count 0 and reads back as an empty array. For example, four entries
            // write count 4, then four marker-and-structure pairs.
            int needHelpAvailable = self.needHelpAvailable == null ? 0 : self.needHelpAvailable.Length;
            stream.writeShort((short) (needHelpAvailable & 0xffff));
            if (needHelpAvailable > 0)
                for(int i = 0; i < needHelpAvailable; ++i) {
                    HelpStructure __itemValue = self.needHelpAvailable[i];
                    // Always 1 for list entries; the reader discards it without checking.
                    stream.writeShort(1);
                    serializer.getStructureSerializer<HelpStructure, HelpStructure>().serializeStructure(__itemValue, stream);
                }
            
            
            stream.writeInt(self.myHelpEnergy);
            stream.writeInt(self.myHelpEnergyDelay);
            
            int end = stream.writerIndex();
            // Header bytes are left out: start 20 and end 91 give length 64.
            int length = end - start - 7;
            // Puts the writer back at the payload end once the header is filled, so the next
            // command is appended after this one.
            stream.markWriterIndex();
            stream.writerIndex(start);
            BinaryCommandHeaderUtils.writeHeader(stream, 10004, length);
            stream.resetWriterIndex();
        }
    
        public object deserializeCommand(ChannelBuffer stream, short commandId, int length) {
            GetUserProfileSuccessed self = new GetUserProfileSuccessed();
            
            stream.markReaderIndex();
            try {
                self.userProfileStructure = stream.readShort() != 0 ? (UserProfileStructure) (serializer.getStructureSerializer<UserProfileStructure, UserProfileStructure>().deserializeStructureAndConvert(stream)) : null;
                int needHelpAvailable = stream.readUnsignedShort();
                
                HelpStructure[] ___needHelpAvailable = new HelpStructure[needHelpAvailable];
                for(int i = 0; i < needHelpAvailable; ++i) {
                    stream.readShort();
                    ___needHelpAvailable[i] = (HelpStructure) (serializer.getStructureSerializer<HelpStructure, HelpStructure>().deserializeStructureAndConvert(stream));
                }
                
                self.needHelpAvailable = ___needHelpAvailable;
                
                int var_myHelpEnergy = stream.readInt();
                self.myHelpEnergy = var_myHelpEnergy;
                
                int var_myHelpEnergyDelay = stream.readInt();
                self.myHelpEnergyDelay = var_myHelpEnergyDelay;
                
                return self;
            }catch(Exception e) {
                logger.error("in deserialization: " + e.ToString(), e);
                logger.error("self: " + self);
            }
            return null;
        }
    }
    
}
