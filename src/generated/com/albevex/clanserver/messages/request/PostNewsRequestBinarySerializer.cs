/*
 * Frames PostNewsRequest as a 7-byte header, holding 7110 and the payload size, followed by a
 * payload of the text alone. deserializeCommand reads that one string back, or returns null after
 * logging.
 */
using System;
using Albevex.Serialization;
using Albevex.Ported.Netty;
using Albevex.Common;
namespace generated.com.albevex.clanserver.messages.request {
public class PostNewsRequestBinarySerializer : ICommandSerializer
{
    private Logger logger;
    private BinarySerializer serializer;

    public  PostNewsRequestBinarySerializer(Logger logger, BinarySerializer serializer) 
    {
        this.logger = logger;
        this.serializer = serializer;
    }

    public void serializeCommand(object objSelf, ChannelBuffer stream) 
    {
        PostNewsRequest self = (PostNewsRequest) objSelf;

        /* serializeHeader */
        int headerPosition = stream.writerIndex();
        stream.ensureWritableBytes(7);
        // The header position is skipped now and filled once the text's encoded size is known.
        stream.writerIndex(headerPosition + 7);
        
			BinarySerializeUtils.writeUTF(stream, self.text);
        // The payload size is whatever writeUTF produced for the text.
        int payloadSize = stream.writerIndex() - headerPosition - 7;
        stream.markWriterIndex();
        stream.writerIndex(headerPosition);

        /* write header */
        BinaryCommandHeaderUtils.writeHeader(stream, 7110, payloadSize);
        stream.resetWriterIndex();
    }
    public object deserializeCommand(ChannelBuffer stream, short commandId, int length) {
        PostNewsRequest self = new PostNewsRequest();
        stream.markReaderIndex();
        try 
        {
            			self.text = BinarySerializeUtils.readUTF(stream);
            return self;
        }
        catch(Exception e) 
        {
            // On failure, the logged object shows the text as still unset.
            logger.error("in deserialization: " + e.ToString(), e);
            logger.error("self: " + self);
        }
        return null;
    }
}
}
