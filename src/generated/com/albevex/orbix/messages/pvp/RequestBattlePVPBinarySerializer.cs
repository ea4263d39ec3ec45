/*
 * Encodes RequestBattlePVP as a header alone, with the constant 99 and length 0, and decodes it
 * without touching the stream.
 */
using System;
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;
namespace generated.com.albevex.orbix.messages.pvp
{

public class RequestBattlePVPBinarySerializer : ICommandSerializer
{

    private Logger logger;
    private BinarySerializer serializer;
    /// <summary>
    /// The shared result of deserializeCommand: there is one instance per serializer, and every
    /// call hands out the same one.
    /// </summary>
    private RequestBattlePVP self = new RequestBattlePVP();


    public RequestBattlePVPBinarySerializer (Logger logger, BinarySerializer serializer)
    {
        this.logger = logger;
        this.serializer = serializer;
        
    }
    

    public void serializeCommand (object objSelf, ChannelBuffer stream)
    {
        RequestBattlePVP self = (RequestBattlePVP) objSelf;

        
        // The length is known to be 0 in advance, so the header is written in place without
        // reserving a gap.
        BinaryCommandHeaderUtils.writeHeader (stream, 99, 0);
    }

    public object deserializeCommand (ChannelBuffer stream, short commandId, int length)
    {
        try
        {
        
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
