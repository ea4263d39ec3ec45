/*
 * Converts GetFriendListPageResponse to and from its byte form. That form is a 7-byte header slot,
 * filled in last with id 10119 and the payload length, then pageIndex as a 32-bit int, then the
 * friend profiles as a counted list. Each profile is prefixed with a 16-bit marker of 1 and
 * written by the FriendProfileStructure serializer from the shared BinarySerializer. Reading
 * starts at the first payload byte and follows the writing order.
 */
using System;

using Albevex.Ported;
using Albevex.Ported.Netty;

using generated.com.albevex.orbix.messages.structures;
using Albevex.Common;
using Albevex.Serialization;

namespace generated.com.albevex.orbix.messages.server {
    public class GetFriendListPageResponseBinarySerializer : ICommandSerializer  { 
        private Logger logger;
        private BinarySerializer serializer;
    
        public GetFriendListPageResponseBinarySerializer(Logger logger, BinarySerializer serializer) {
            this.logger = logger;
            this.serializer = serializer;
        }
    
        public void serializeCommand(object objSelf, ChannelBuffer stream) {
            GetFriendListPageResponse self = (GetFriendListPageResponse) objSelf;
            
            // Reserves the header bytes up front because the length is not known until the
            // profiles are written.
            int start = stream.writerIndex();
            stream.ensureWritableBytes(7);
            stream.writerIndex(start + 7);
            
            
            stream.writeInt(self.pageIndex);
            // A null array is written as count 0 and comes back as an empty array. Two profiles,
            // for example, give count 2, then marker, profile, marker, profile.
            int friendProfileStructures = self.friendProfileStructures == null ? 0 : self.friendProfileStructures.Length;
            stream.writeShort((short) (friendProfileStructures & 0xffff));
            if (friendProfileStructures > 0)
                for(int i = 0; i < friendProfileStructures; ++i) {
                    FriendProfileStructure __itemValue = self.friendProfileStructures[i];
                    stream.writeShort(1);
                    serializer.getStructureSerializer<FriendProfileStructure, FriendProfileStructure>().serializeStructure(__itemValue, stream);
                }
            
            
            int end = stream.writerIndex();
            // The length leaves out the header: start 0 and end 47 give length 40.
            int length = end - start - 7;
            stream.markWriterIndex();
            stream.writerIndex(start);
            BinaryCommandHeaderUtils.writeHeader(stream, 10119, length);
            stream.resetWriterIndex();
        }
    
        public object deserializeCommand(ChannelBuffer stream, short commandId, int length) {
            GetFriendListPageResponse self = new GetFriendListPageResponse();
            
            stream.markReaderIndex();
            try {
                
                int var_pageIndex = stream.readInt();
                self.pageIndex = var_pageIndex;
                
                int friendProfileStructures = stream.readUnsignedShort();
                
                FriendProfileStructure[] ___friendProfileStructures = new FriendProfileStructure[friendProfileStructures];
                for(int i = 0; i < friendProfileStructures; ++i) {
                    // The marker is read and ignored; the writing side always sets it to 1.
                    stream.readShort();
                    ___friendProfileStructures[i] = (FriendProfileStructure) (serializer.getStructureSerializer<FriendProfileStructure, FriendProfileStructure>().deserializeStructureAndConvert(stream));
                }
                
                self.friendProfileStructures = ___friendProfileStructures;
                
                return self;
            }catch(Exception e) {
                logger.error("in deserialization: " + e.ToString(), e);
                logger.error("self: " + self);
            }
            return null;
        }
    }
    
}
