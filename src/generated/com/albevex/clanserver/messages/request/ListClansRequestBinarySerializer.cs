/*
 * Converts ListClansRequest to and from a binary frame: a 7-byte header followed by the fields in
 * declaration order. The writer and reader must list the fields identically, since nothing on the
 * wire names them.
 */
using System;
using Albevex.Serialization;
using Albevex.Ported.Netty;
using Albevex.Common;
namespace generated.com.albevex.clanserver.messages.request {
public class ListClansRequestBinarySerializer : ICommandSerializer
{
    private Logger logger;
    private BinarySerializer serializer;

    public  ListClansRequestBinarySerializer(Logger logger, BinarySerializer serializer) 
    {
        this.logger = logger;
        this.serializer = serializer;
    }

    public void serializeCommand(object objSelf, ChannelBuffer stream) 
    {
        ListClansRequest self = (ListClansRequest) objSelf;

        /* serializeHeader */
        int headerPosition = stream.writerIndex();
        // Reserves the header space up front, because the header can only be filled once the
        // payload size is known.
        stream.ensureWritableBytes(7);
        stream.writerIndex(headerPosition + 7);
        
        			BinarySerializeUtils.writeUTF(stream, self.searchPhrase);
		int reviewStateslength = self.reviewStates != null ? self.reviewStates.Length : 0; 
		// The count goes out as 16 bits, followed by two bytes per code, so three codes take 2 + 6
		// = 8 bytes.
		stream.writeShort((short)(reviewStateslength & 0xFFFF));
		if (reviewStateslength > 0) {
			for (int i = 0; i < reviewStateslength; i++ ) {
				short elem = self.reviewStates[i];
				stream.writeShort(elem);		
			}			
		}
			stream.writeInt(self.offset);
			stream.writeInt(self.limit);
        int payloadSize = stream.writerIndex() - headerPosition - 7;
        // Marks the payload end so that resetWriterIndex can return there after the header, tagged
        // 7113, is written into the reserved slot.
        stream.markWriterIndex();
        stream.writerIndex(headerPosition);

        /* write header */
        BinaryCommandHeaderUtils.writeHeader(stream, 7113, payloadSize);
        stream.resetWriterIndex();
    }
    public object deserializeCommand(ChannelBuffer stream, short commandId, int length) {
        ListClansRequest self = new ListClansRequest();
        stream.markReaderIndex();
        try 
        {
            			self.searchPhrase = BinarySerializeUtils.readUTF(stream);
			// A zero count yields an empty array rather than null.
			int reviewStateslength = (ushort) stream.readUnsignedShort();
			short[] pReviewStates = new short[reviewStateslength];
			for (int i = 0; i < reviewStateslength; i++ ) {
				 short elem = stream.readShort();
				pReviewStates[i] = elem;
			}
			self.reviewStates = pReviewStates;
			self.offset = stream.readInt();
			self.limit = stream.readInt();
            return self;
        }
        catch(Exception e) 
        {
            // On any read failure, the partly filled object is logged and null is returned.
            logger.error("in deserialization: " + e.ToString(), e);
            logger.error("self: " + self);
        }
        return null;
    }
}
}
