/*
 * Writes ClosePlanetPVP as a 7-byte header gap followed by the 8-byte battleId, then fills the
 * header with the constant 100 and the body length, which is always 8. Reading takes one long and
 * returns the command. If the read throws, for example on a buffer with fewer than 8 readable
 * bytes, it logs the error and returns null.
 */
using System;
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;
namespace generated.com.albevex.orbix.messages.pvp
{

public class ClosePlanetPVPBinarySerializer : ICommandSerializer
{

    private Logger logger;
    private BinarySerializer serializer;

    public ClosePlanetPVPBinarySerializer (Logger logger, BinarySerializer serializer)
    {
        this.logger = logger;
        this.serializer = serializer;
        
    }
    

    public void serializeCommand (object objSelf, ChannelBuffer stream)
    {
        ClosePlanetPVP self = (ClosePlanetPVP) objSelf;

        
        int writerIndex = stream.writerIndex ();
        stream.ensureWritableBytes (7);
        stream.writerIndex (writerIndex + 7);
        
        stream.writeLong(self.battleId);
        

        int length = stream.writerIndex () - writerIndex - 7;

        stream.markWriterIndex ();
        stream.writerIndex (writerIndex);

        BinaryCommandHeaderUtils.writeHeader (stream, 100, length);

        // Returns the writer to the end of the body that markWriterIndex saved, undoing the rewind
        // used to write the header.
        stream.resetWriterIndex ();
    }

    public object deserializeCommand (ChannelBuffer stream, short commandId, int length)
    {
        ClosePlanetPVP self = new ClosePlanetPVP ();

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
