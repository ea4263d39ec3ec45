/*
 * Encodes TopClansRequest as header 7117 plus a one-byte payload, and decodes that byte back into
 * the flag. If reading fails, it logs and returns null.
 */
using System;
using Albevex.Serialization;
using Albevex.Ported.Netty;
using Albevex.Common;
namespace generated.com.albevex.clanserver.messages.request {
public class TopClansRequestBinarySerializer : ICommandSerializer
{
    private Logger logger;
    private BinarySerializer serializer;

    public  TopClansRequestBinarySerializer(Logger logger, BinarySerializer serializer) 
    {
        this.logger = logger;
        this.serializer = serializer;
    }

    public void serializeCommand(object objSelf, ChannelBuffer stream) 
    {
        TopClansRequest self = (TopClansRequest) objSelf;

        /* serializeHeader */
        int headerPosition = stream.writerIndex();
        stream.ensureWritableBytes(7);
        stream.writerIndex(headerPosition + 7);
        
					// True is sent as 255 and false as 0, so a frame is 7 + 1 = 8 bytes.
					stream.writeByte((byte)(self.season ? 255 : 0));
        int payloadSize = stream.writerIndex() - headerPosition - 7;
        stream.markWriterIndex();
        // Rewinds to the header slot; the marked payload end is restored afterward.
        stream.writerIndex(headerPosition);

        /* write header */
        BinaryCommandHeaderUtils.writeHeader(stream, 7117, payloadSize);
        stream.resetWriterIndex();
    }
    public object deserializeCommand(ChannelBuffer stream, short commandId, int length) {
        TopClansRequest self = new TopClansRequest();
        stream.markReaderIndex();
        try 
        {
            				// Any nonzero byte reads as true, so 1 and 255 both give true.
            				self.season = stream.readByte() == 0x0 ? false : true;
            return self;
        }
        catch(Exception e) 
        {
            logger.error("in deserialization: " + e.ToString(), e);
            logger.error("self: " + self);
        }
        return null;
    }
}
}
