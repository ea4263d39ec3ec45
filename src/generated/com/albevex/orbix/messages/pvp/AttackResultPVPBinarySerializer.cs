/*
 * Serializes AttackResultPVP with the same layout as AttackResultPVEBinarySerializer: a presence
 * flag, then an optional AttackResultPVPStructure. The only difference is the header constant 18.
 * The steps are: reserve the header gap, write the body, compute the length, rewind and write the
 * header, then restore the writer index. Reading consumes the flag and, if it is nonzero, the
 * structure; any exception produces two log lines and a null result.
 */
using System;
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;
namespace generated.com.albevex.orbix.messages.pvp
{

public class AttackResultPVPBinarySerializer : ICommandSerializer
{

    private Logger logger;
    private BinarySerializer serializer;

    public AttackResultPVPBinarySerializer (Logger logger, BinarySerializer serializer)
    {
        this.logger = logger;
        this.serializer = serializer;
        
    }
    

    public void serializeCommand (object objSelf, ChannelBuffer stream)
    {
        AttackResultPVP self = (AttackResultPVP) objSelf;

        
        // ensureWritableBytes comes first so that moving the writer index 7 bytes ahead stays
        // within the buffer's capacity.
        int writerIndex = stream.writerIndex ();
        stream.ensureWritableBytes (7);
        stream.writerIndex (writerIndex + 7);
        if (self.attackResult != null)
        {
            stream.writeShort (1);

            serializer.getStructureSerializer<com.albevex.orbix.messages.structures.AttackResultPVPStructure, com.albevex.orbix.messages.structures.AttackResultPVPStructure>().serializeStructure(self.attackResult, stream);
        }
        else
        {
            stream.writeShort (0);
        }

        // If the structure is present and takes, say, 40 bytes, the length is 2 + 40 = 42; the 7
        // gap bytes never count.
        int length = stream.writerIndex () - writerIndex - 7;

        stream.markWriterIndex ();
        stream.writerIndex (writerIndex);

        BinaryCommandHeaderUtils.writeHeader (stream, 18, length);

        stream.resetWriterIndex ();
    }

    public object deserializeCommand (ChannelBuffer stream, short commandId, int length)
    {
        AttackResultPVP self = new AttackResultPVP ();

        stream.markReaderIndex ();
        

        try
        {
        
            // The flag must be read before the structure, even when it is zero, so that the read
            // position stays aligned with what serializeCommand wrote.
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
