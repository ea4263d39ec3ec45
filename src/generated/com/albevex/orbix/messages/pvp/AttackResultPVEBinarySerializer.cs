/*
 * Writes and reads an AttackResultPVE command on a ChannelBuffer. The body is a 16-bit presence
 * flag, followed by the structure bytes when the flag is nonzero; those bytes come from the
 * AttackResultPVPStructure serializer of the shared BinarySerializer. The header is written last,
 * into a 7-byte gap reserved before the body. If reading throws, deserialization logs the error
 * and returns null.
 */
using System;
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;
namespace generated.com.albevex.orbix.messages.pvp
{

public class AttackResultPVEBinarySerializer : ICommandSerializer
{

    private Logger logger;
    private BinarySerializer serializer;

    public AttackResultPVEBinarySerializer (Logger logger, BinarySerializer serializer)
    {
        this.logger = logger;
        this.serializer = serializer;
        
    }
    

    public void serializeCommand (object objSelf, ChannelBuffer stream)
    {
        AttackResultPVE self = (AttackResultPVE) objSelf;

        
        int writerIndex = stream.writerIndex ();
        stream.ensureWritableBytes (7);
        stream.writerIndex (writerIndex + 7);
        // Flag 1 means structure bytes follow, and the reader treats any nonzero flag the same
        // way.
        if (self.attackResult != null)
        {
            stream.writeShort (1);

            serializer.getStructureSerializer<com.albevex.orbix.messages.structures.AttackResultPVPStructure, com.albevex.orbix.messages.structures.AttackResultPVPStructure>().serializeStructure(self.attackResult, stream);
        }
        else
        {
            stream.writeShort (0);
        }

        // With a null attackResult the body is just the 2-byte flag, so the length is 2.
        int length = stream.writerIndex () - writerIndex - 7;

        stream.markWriterIndex ();
        // The code marks the end of the body and jumps back to the gap so writeHeader writes
        // there. resetWriterIndex then restores the end, so later writes append after this
        // command.
        stream.writerIndex (writerIndex);

        BinaryCommandHeaderUtils.writeHeader (stream, 130, length);

        stream.resetWriterIndex ();
    }

    public object deserializeCommand (ChannelBuffer stream, short commandId, int length)
    {
        AttackResultPVE self = new AttackResultPVE ();

        stream.markReaderIndex ();
        

        try
        {
        
            self.attackResult = stream.readShort () != 0 ? (com.albevex.orbix.messages.structures.AttackResultPVPStructure) serializer.getStructureSerializer<com.albevex.orbix.messages.structures.AttackResultPVPStructure, com.albevex.orbix.messages.structures.AttackResultPVPStructure>().deserializeStructureAndConvert(stream) : null;
        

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
