/*
 * Encodes LoginRequest as a 7-byte header, holding the constant 7001 and the payload size,
 * followed by three numbers and three UTF strings; it decodes the same sequence. The reading and
 * writing orders must match exactly.
 */
using System;
using Albevex.Serialization;
using Albevex.Ported.Netty;
using Albevex.Common;
namespace generated.com.albevex.clanserver.messages.request {
public class LoginRequestBinarySerializer : ICommandSerializer
{
    private Logger logger;
    private BinarySerializer serializer;

    public  LoginRequestBinarySerializer(Logger logger, BinarySerializer serializer) 
    {
        this.logger = logger;
        this.serializer = serializer;
    }

    public void serializeCommand(object objSelf, ChannelBuffer stream) 
    {
        LoginRequest self = (LoginRequest) objSelf;

        /* serializeHeader */
        int headerPosition = stream.writerIndex();
        // Ensures room for the header before skipping over it.
        stream.ensureWritableBytes(7);
        stream.writerIndex(headerPosition + 7);
        
						stream.writeInt(self.protocolVersion);
					stream.writeShort(self.socialId);
					stream.writeInt(self.profileId);
			BinarySerializeUtils.writeUTF(stream, self.socialProfileId);
			BinarySerializeUtils.writeUTF(stream, self.name);
			BinarySerializeUtils.writeUTF(stream, self.sessionKey);
        // The fixed fields alone make a payload of 4 + 2 + 4 = 10 bytes; the strings add their
        // encoded lengths.
        int payloadSize = stream.writerIndex() - headerPosition - 7;
        stream.markWriterIndex();
        // Steps back to the reserved slot so the header lands before the payload.
        stream.writerIndex(headerPosition);

        /* write header */
        BinaryCommandHeaderUtils.writeHeader(stream, 7001, payloadSize);
        stream.resetWriterIndex();
    }
    public object deserializeCommand(ChannelBuffer stream, short commandId, int length) {
        LoginRequest self = new LoginRequest();
        stream.markReaderIndex();
        try 
        {
            				self.protocolVersion = stream.readInt();
					self.socialId = stream.readShort();
					self.profileId = stream.readInt();
			self.socialProfileId = BinarySerializeUtils.readUTF(stream);
			self.name = BinarySerializeUtils.readUTF(stream);
			self.sessionKey = BinarySerializeUtils.readUTF(stream);
            return self;
        }
        catch(Exception e) 
        {
            // A short or broken payload lands here, and returning null tells the caller that
            // parsing failed.
            logger.error("in deserialization: " + e.ToString(), e);
            logger.error("self: " + self);
        }
        return null;
    }
}
}
