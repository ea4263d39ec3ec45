/*
 * Encodes RequestBattleInfo as a header with the constant 114 and a fixed 8-byte body that holds
 * battleId. It follows the same sequence as the other command serializers here: reserve the gap,
 * write the body, rewind to write the header. Decoding reads the long back and returns a new
 * command, or returns null after logging if the read fails.
 */
using System;
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;
namespace generated.com.albevex.orbix.messages.pvp
{

public class RequestBattleInfoBinarySerializer : ICommandSerializer
{

    private Logger logger;
    private BinarySerializer serializer;

    public RequestBattleInfoBinarySerializer (Logger logger, BinarySerializer serializer)
    {
        this.logger = logger;
        this.serializer = serializer;
        
    }
    

    public void serializeCommand (object objSelf, ChannelBuffer stream)
    {
        RequestBattleInfo self = (RequestBattleInfo) objSelf;

        
        int writerIndex = stream.writerIndex ();
        stream.ensureWritableBytes (7);
        stream.writerIndex (writerIndex + 7);
        
        stream.writeLong(self.battleId);
        

        // Always 8 here, since writeLong adds 8 bytes after the 7-byte gap.
        int length = stream.writerIndex () - writerIndex - 7;

        stream.markWriterIndex ();
        stream.writerIndex (writerIndex);

        BinaryCommandHeaderUtils.writeHeader (stream, 114, length);

        stream.resetWriterIndex ();
    }

    public object deserializeCommand (ChannelBuffer stream, short commandId, int length)
    {
        RequestBattleInfo self = new RequestBattleInfo ();

        stream.markReaderIndex ();
        

        try
        {
        
            self.battleId = stream.readLong();
        

            return self;
        }
        catch (Exception exc)
        {
            // Failures are reported only through the logger, and callers learn of them from the
            // null return.
            logger.error ("in deserialization: " + exc, exc);
            logger.error ("self: " + self);
        }


        return null;
    }



}
}
