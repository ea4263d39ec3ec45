/*
 * Uses the same framing as the news post, but with 7109 in the header. It reserves 7 bytes, writes
 * the text, computes the size, goes back to write the header, then returns to the payload end.
 */
using System;
using Albevex.Serialization;
using Albevex.Ported.Netty;
using Albevex.Common;
namespace generated.com.albevex.clanserver.messages.request {
public class PostToChatRequestBinarySerializer : ICommandSerializer
{
    private Logger logger;
    private BinarySerializer serializer;

    public  PostToChatRequestBinarySerializer(Logger logger, BinarySerializer serializer) 
    {
        this.logger = logger;
        this.serializer = serializer;
    }

    public void serializeCommand(object objSelf, ChannelBuffer stream) 
    {
        PostToChatRequest self = (PostToChatRequest) objSelf;

        /* serializeHeader */
        int headerPosition = stream.writerIndex();
        stream.ensureWritableBytes(7);
        stream.writerIndex(headerPosition + 7);
        
			BinarySerializeUtils.writeUTF(stream, self.text);
        int payloadSize = stream.writerIndex() - headerPosition - 7;
        stream.markWriterIndex();
        // The markWriterIndex just before this keeps the payload end, so the header write does not
        // leave the index at the front.
        stream.writerIndex(headerPosition);

        /* write header */
        BinaryCommandHeaderUtils.writeHeader(stream, 7109, payloadSize);
        stream.resetWriterIndex();
    }
    public object deserializeCommand(ChannelBuffer stream, short commandId, int length) {
        PostToChatRequest self = new PostToChatRequest();
        stream.markReaderIndex();
        try 
        {
            			// The payload is one string, so one read completes the object.
            			self.text = BinarySerializeUtils.readUTF(stream);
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
