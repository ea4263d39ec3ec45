/*
 * Serializes RequestBattlePVPById as a header with the constant 101, followed by stringId written
 * with BinarySerializeUtils.writeUTF. The header gap is reserved first because the encoded text
 * length is known only after the text is written. Reading calls readUTF and returns the command,
 * or returns null after logging if it throws.
 */
using System;
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;
namespace generated.com.albevex.orbix.messages.pvp
{

public class RequestBattlePVPByIdBinarySerializer : ICommandSerializer
{

    private Logger logger;
    private BinarySerializer serializer;

    public RequestBattlePVPByIdBinarySerializer (Logger logger, BinarySerializer serializer)
    {
        this.logger = logger;
        this.serializer = serializer;
        
    }
    

    public void serializeCommand (object objSelf, ChannelBuffer stream)
    {
        RequestBattlePVPById self = (RequestBattlePVPById) objSelf;

        
        int writerIndex = stream.writerIndex ();
        stream.ensureWritableBytes (7);
        stream.writerIndex (writerIndex + 7);
        

        BinarySerializeUtils.writeUTF(stream, self.stringId);
        

        // Equals exactly the number of bytes writeUTF produced for stringId; for example, 10 if it
        // emitted 10 bytes.
        int length = stream.writerIndex () - writerIndex - 7;

        stream.markWriterIndex ();
        stream.writerIndex (writerIndex);

        BinaryCommandHeaderUtils.writeHeader (stream, 101, length);

        stream.resetWriterIndex ();
    }

    public object deserializeCommand (ChannelBuffer stream, short commandId, int length)
    {
        // A new instance is made on each call, so decoded messages do not share state.
        RequestBattlePVPById self = new RequestBattlePVPById ();

        stream.markReaderIndex ();
        

        try
        {
        
            self.stringId = BinarySerializeUtils.readUTF(stream);
        

            return self;
        }
        catch (Exception exc)
        {
            logger.error ("in deserialization: " + exc, exc);
            logger.error ("self: " + self);
        }


        return null;
    }



}
}
