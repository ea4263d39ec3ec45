/*
 * Encodes AttackResultPVPResponse in this order: a short status, the errors text through
 * BinarySerializeUtils.writeUTF, then chestTypeId and cups as ints. The body sits behind a header
 * that holds the constant 10018 and the body length. Decoding reads the same four fields in the
 * same order. Changing the order on only one side would misread every field after the change.
 */
using System;
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;
namespace generated.com.albevex.orbix.messages.pvp
{

public class AttackResultPVPResponseBinarySerializer : ICommandSerializer
{

    private Logger logger;
    private BinarySerializer serializer;

    public AttackResultPVPResponseBinarySerializer (Logger logger, BinarySerializer serializer)
    {
        this.logger = logger;
        this.serializer = serializer;
        
    }
    

    public void serializeCommand (object objSelf, ChannelBuffer stream)
    {
        AttackResultPVPResponse self = (AttackResultPVPResponse) objSelf;

        
        int writerIndex = stream.writerIndex ();
        stream.ensureWritableBytes (7);
        stream.writerIndex (writerIndex + 7);
        
        stream.writeShort(self.status);
        

        BinarySerializeUtils.writeUTF(stream, self.errors);
        

        
        stream.writeInt(self.chestTypeId);
        

        
        stream.writeInt(self.cups);
        

        // Only errors varies in size, so the length is 2 + (the bytes writeUTF produced) + 4 + 4.
        int length = stream.writerIndex () - writerIndex - 7;

        stream.markWriterIndex ();
        stream.writerIndex (writerIndex);

        BinaryCommandHeaderUtils.writeHeader (stream, 10018, length);

        stream.resetWriterIndex ();
    }

    public object deserializeCommand (ChannelBuffer stream, short commandId, int length)
    {
        AttackResultPVPResponse self = new AttackResultPVPResponse ();

        stream.markReaderIndex ();
        

        try
        {
        
            self.status = stream.readShort();
        

        
        // readUTF must consume exactly what writeUTF produced; otherwise chestTypeId and cups are
        // read from the wrong offset.
        self.errors = BinarySerializeUtils.readUTF(stream);
        

        
        self.chestTypeId = stream.readInt();
        

        
        self.cups = stream.readInt();
        

            return self;
        }
        catch (Exception exc)
        {
            // On failure, self is logged with whatever fields were filled before the exception,
            // and null is returned.
            logger.error ("in deserialization: " + exc, exc);
            logger.error ("self: " + self);
        }


        return null;
    }



}
}
