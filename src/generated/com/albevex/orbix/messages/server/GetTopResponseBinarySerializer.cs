/*
 * Encodes GetTopResponse as a 7-byte header holding id 10034 and the payload length. Next come
 * place and oldPlace as 32-bit ints, then the top list as a 16-bit count with one marker and one
 * structure per entry. deserializeCommand starts after the header and reads the same sequence
 * back, using the RatingProfileStructure serializer from the shared BinarySerializer.
 */
using System;

using Albevex.Ported;
using Albevex.Ported.Netty;

using generated.com.albevex.orbix.messages.structures;
using Albevex.Common;
using Albevex.Serialization;

namespace generated.com.albevex.orbix.messages.server {
    public class GetTopResponseBinarySerializer : ICommandSerializer  { 
        private Logger logger;
        private BinarySerializer serializer;
    
        public GetTopResponseBinarySerializer(Logger logger, BinarySerializer serializer) {
            this.logger = logger;
            this.serializer = serializer;
        }
    
        public void serializeCommand(object objSelf, ChannelBuffer stream) {
            GetTopResponse self = (GetTopResponse) objSelf;
            
            int start = stream.writerIndex();
            stream.ensureWritableBytes(7);
            stream.writerIndex(start + 7);
            
            
            // place is written before oldPlace and read back in that order; swapping the order on
            // only one side would silently exchange the two values.
            stream.writeInt(self.place);
            stream.writeInt(self.oldPlace);
            // The count is cut to 16 bits and read unsigned, so counts from 0 to 65535 come back
            // unchanged. null becomes 0 and reads back as an empty array.
            int top = self.top == null ? 0 : self.top.Length;
            stream.writeShort((short) (top & 0xffff));
            if (top > 0)
                for(int i = 0; i < top; ++i) {
                    RatingProfileStructure __itemValue = self.top[i];
                    stream.writeShort(1);
                    serializer.getStructureSerializer<RatingProfileStructure, RatingProfileStructure>().serializeStructure(__itemValue, stream);
                }
            
            
            int end = stream.writerIndex();
            // Only payload bytes count: two ints, a count and three entries of 10 structure bytes
            // each give 4+4+2+3*(2+10)=46.
            int length = end - start - 7;
            stream.markWriterIndex();
            stream.writerIndex(start);
            BinaryCommandHeaderUtils.writeHeader(stream, 10034, length);
            stream.resetWriterIndex();
        }
    
        public object deserializeCommand(ChannelBuffer stream, short commandId, int length) {
            GetTopResponse self = new GetTopResponse();
            
            stream.markReaderIndex();
            try {
                
                int var_place = stream.readInt();
                self.place = var_place;
                
                int var_oldPlace = stream.readInt();
                self.oldPlace = var_oldPlace;
                
                int top = stream.readUnsignedShort();
                
                RatingProfileStructure[] ___top = new RatingProfileStructure[top];
                for(int i = 0; i < top; ++i) {
                    stream.readShort();
                    ___top[i] = (RatingProfileStructure) (serializer.getStructureSerializer<RatingProfileStructure, RatingProfileStructure>().deserializeStructureAndConvert(stream));
                }
                
                self.top = ___top;
                
                return self;
            }catch(Exception e) {
                logger.error("in deserialization: " + e.ToString(), e);
                logger.error("self: " + self);
            }
            return null;
        }
    }
    
}
