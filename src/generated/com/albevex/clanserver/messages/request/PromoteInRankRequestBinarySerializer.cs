/*
 * Writes PromoteInRankRequest as header 7106 plus an 8-byte payload of social id, profile id and
 * target rank, and reads the same three values back. Apart from the header constant, the layout
 * equals the lower-in-rank one.
 */
using System;
using Albevex.Serialization;
using Albevex.Ported.Netty;
using Albevex.Common;
namespace generated.com.albevex.clanserver.messages.request {
public class PromoteInRankRequestBinarySerializer : ICommandSerializer
{
    private Logger logger;
    private BinarySerializer serializer;

    public  PromoteInRankRequestBinarySerializer(Logger logger, BinarySerializer serializer) 
    {
        this.logger = logger;
        this.serializer = serializer;
    }

    public void serializeCommand(object objSelf, ChannelBuffer stream) 
    {
        PromoteInRankRequest self = (PromoteInRankRequest) objSelf;

        /* serializeHeader */
        int headerPosition = stream.writerIndex();
        stream.ensureWritableBytes(7);
        // Reserves 7 bytes, giving a 15-byte frame.
        stream.writerIndex(headerPosition + 7);
        
						stream.writeShort(self.socialId);
					stream.writeInt(self.profileId);
					stream.writeShort(self.targetRank);
        // Here payloadSize comes out as 8: two shorts and one int.
        int payloadSize = stream.writerIndex() - headerPosition - 7;
        stream.markWriterIndex();
        stream.writerIndex(headerPosition);

        /* write header */
        BinaryCommandHeaderUtils.writeHeader(stream, 7106, payloadSize);
        // Leaves the write index after the payload, ready for the next message.
        stream.resetWriterIndex();
    }
    public object deserializeCommand(ChannelBuffer stream, short commandId, int length) {
        PromoteInRankRequest self = new PromoteInRankRequest();
        stream.markReaderIndex();
        try 
        {
            				self.socialId = stream.readShort();
					self.profileId = stream.readInt();
					short TargetRank = stream.readShort();
					self.targetRank = TargetRank;
            return self;
        }
        catch(Exception e) 
        {
            // Errors are logged with the partial object and reported by returning null.
            logger.error("in deserialization: " + e.ToString(), e);
            logger.error("self: " + self);
        }
        return null;
    }
}
}
