/*
 * Handles RequestBattlePVE, which has no body. Serializing writes only a header with the constant
 * 129 and length 0, and deserializing reads nothing from the stream.
 */
using System;
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;
namespace generated.com.albevex.orbix.messages.pvp
{

public class RequestBattlePVEBinarySerializer : ICommandSerializer
{

    private Logger logger;
    private BinarySerializer serializer;
    /// <summary>
    /// Created once with the serializer and returned by every deserializeCommand call, so all
    /// decoded RequestBattlePVE messages are this same object.
    /// </summary>
    private RequestBattlePVE self = new RequestBattlePVE();


    public RequestBattlePVEBinarySerializer (Logger logger, BinarySerializer serializer)
    {
        this.logger = logger;
        this.serializer = serializer;
        
    }
    

    public void serializeCommand (object objSelf, ChannelBuffer stream)
    {
        RequestBattlePVE self = (RequestBattlePVE) objSelf;

        
        // No gap or rewind is needed, because the length of 0 is known before writing.
        BinaryCommandHeaderUtils.writeHeader (stream, 129, 0);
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
