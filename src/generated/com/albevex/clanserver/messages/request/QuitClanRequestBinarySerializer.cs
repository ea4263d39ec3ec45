/*
 * Handles QuitClanRequest, which has no payload. serializeCommand writes only a header with 7105
 * and size 0, and deserializeCommand reads nothing from the stream.
 */
using System;
using Albevex.Serialization;
using Albevex.Ported.Netty;
using Albevex.Common;
namespace generated.com.albevex.clanserver.messages.request {
public class QuitClanRequestBinarySerializer : ICommandSerializer
{
    private Logger logger;
    private BinarySerializer serializer;
    /// <summary>
    /// One instance, created with the serializer and handed back by every deserializeCommand call,
    /// so all callers share it.
    /// </summary>
    private QuitClanRequest self = new QuitClanRequest();

    public  QuitClanRequestBinarySerializer(Logger logger, BinarySerializer serializer) 
    {
        this.logger = logger;
        this.serializer = serializer;
    }

    public void serializeCommand(object objSelf, ChannelBuffer stream) 
    {
        	QuitClanRequest self = (QuitClanRequest) objSelf;
        // Writes the header straight at the current index; with no payload, there is nothing to
        // reserve or patch.
        BinaryCommandHeaderUtils.writeHeader(stream, 7105, 0);
        

        
    }
    public object deserializeCommand(ChannelBuffer stream, short commandId, int length) {
        try 
        {
            return self;
        }
        catch(Exception e) 
        {
            logger.error("in deserialization: " + e.ToString(), e);
            logger.error("self: " + self);
        }
        return null;
    }
}
}
