/*
 * Writes LowerInRankRequest as header 7107 plus a fixed 8-byte payload (2 + 4 + 2), and reads it
 * back in the same order. On failure it logs and returns null.
 */
using System;
using Albevex.Serialization;
using Albevex.Ported.Netty;
using Albevex.Common;
namespace generated.com.albevex.clanserver.messages.request {
public class LowerInRankRequestBinarySerializer : ICommandSerializer
{
    private Logger logger;
    private BinarySerializer serializer;

    public  LowerInRankRequestBinarySerializer(Logger logger, BinarySerializer serializer) 
    {
        this.logger = logger;
        this.serializer = serializer;
    }

    public void serializeCommand(object objSelf, ChannelBuffer stream) 
    {
        LowerInRankRequest self = (LowerInRankRequest) objSelf;

        /* serializeHeader */
        int headerPosition = stream.writerIndex();
        stream.ensureWritableBytes(7);
        // Skips the header slot; a full frame is 7 + 8 = 15 bytes.
        stream.writerIndex(headerPosition + 7);
        
						stream.writeShort(self.socialId);
					stream.writeInt(self.profileId);
					stream.writeShort(self.targetRank);
        int payloadSize = stream.writerIndex() - headerPosition - 7;
        stream.markWriterIndex();
        // Rewinds to the header slot; markWriterIndex above keeps the payload end for
        // resetWriterIndex.
        stream.writerIndex(headerPosition);

        /* write header */
        BinaryCommandHeaderUtils.writeHeader(stream, 7107, payloadSize);
        stream.resetWriterIndex();
    }
    public object deserializeCommand(ChannelBuffer stream, short commandId, int length) {
        LowerInRankRequest self = new LowerInRankRequest();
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
            // Any exception from the reads, such as running out of bytes, is logged with the
            // partial object, and null is returned.
            logger.error("in deserialization: " + e.ToString(), e);
            logger.error("self: " + self);
        }
        return null;
    }
}
}
