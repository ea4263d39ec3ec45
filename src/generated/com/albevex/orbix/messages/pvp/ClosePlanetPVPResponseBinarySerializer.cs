/*
 * Serializes ClosePlanetPVPResponse as a short status followed by the errors text. The header
 * carries the constant 1100 and the body length, and it is filled in after the body is written.
 * Deserialization reads status and then errors, in that order, and returns null after logging if
 * either read throws.
 */
using System;
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;
namespace generated.com.albevex.orbix.messages.pvp
{

public class ClosePlanetPVPResponseBinarySerializer : ICommandSerializer
{

    private Logger logger;
    private BinarySerializer serializer;

    public ClosePlanetPVPResponseBinarySerializer (Logger logger, BinarySerializer serializer)
    {
        this.logger = logger;
        this.serializer = serializer;
        
    }
    

    public void serializeCommand (object objSelf, ChannelBuffer stream)
    {
        ClosePlanetPVPResponse self = (ClosePlanetPVPResponse) objSelf;

        
        int writerIndex = stream.writerIndex ();
        stream.ensureWritableBytes (7);
        stream.writerIndex (writerIndex + 7);
        
        stream.writeShort(self.status);
        

        BinarySerializeUtils.writeUTF(stream, self.errors);
        

        // For example, if writeUTF emits 12 bytes for errors, the length is 2 + 12 = 14.
        int length = stream.writerIndex () - writerIndex - 7;

        stream.markWriterIndex ();
        stream.writerIndex (writerIndex);

        BinaryCommandHeaderUtils.writeHeader (stream, 1100, length);

        stream.resetWriterIndex ();
    }

    public object deserializeCommand (ChannelBuffer stream, short commandId, int length)
    {
        ClosePlanetPVPResponse self = new ClosePlanetPVPResponse ();

        stream.markReaderIndex ();
        

        try
        {
        
            self.status = stream.readShort();
        

        
        self.errors = BinarySerializeUtils.readUTF(stream);
        

            return self;
        }
        catch (Exception exc)
        {
            // The first log line carries the exception and its stack. The second shows the partly
            // filled message through ToString.
            logger.error ("in deserialization: " + exc, exc);
            logger.error ("self: " + self);
        }


        return null;
    }



}
}
