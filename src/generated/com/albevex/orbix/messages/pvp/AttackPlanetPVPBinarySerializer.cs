/*
 * Converts an AttackPlanetPVP command to and from bytes on a ChannelBuffer, and its body is one
 * 64-bit battleId. To serialize, it reserves a gap for the header, writes the body, then goes back
 * and fills the header once the length is known. Deserializing reads only the body and returns
 * null on any exception.
 */
using System;
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;
namespace generated.com.albevex.orbix.messages.pvp
{

public class AttackPlanetPVPBinarySerializer : ICommandSerializer
{

    private Logger logger;
    private BinarySerializer serializer;

    public AttackPlanetPVPBinarySerializer (Logger logger, BinarySerializer serializer)
    {
        this.logger = logger;
        this.serializer = serializer;
        
    }
    

    public void serializeCommand (object objSelf, ChannelBuffer stream)
    {
        AttackPlanetPVP self = (AttackPlanetPVP) objSelf;

        
        // Remembers where the header starts; the 7 bytes after this point are skipped now and
        // filled by writeHeader later.
        int writerIndex = stream.writerIndex ();
        stream.ensureWritableBytes (7);
        stream.writerIndex (writerIndex + 7);
        
        stream.writeLong(self.battleId);
        

        // The length leaves out the header gap. Starting from writerIndex 100, the long ends at
        // 115, so the length is 115 - 100 - 7 = 8.
        int length = stream.writerIndex () - writerIndex - 7;

        stream.markWriterIndex ();
        stream.writerIndex (writerIndex);

        BinaryCommandHeaderUtils.writeHeader (stream, 21, length);

        stream.resetWriterIndex ();
    }

    public object deserializeCommand (ChannelBuffer stream, short commandId, int length)
    {
        AttackPlanetPVP self = new AttackPlanetPVP ();

        stream.markReaderIndex ();
        

        try
        {
        
            self.battleId = stream.readLong();
        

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
