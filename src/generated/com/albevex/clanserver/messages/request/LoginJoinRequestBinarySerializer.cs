/*
 * Serializes LoginJoinRequest behind a 7-byte header tagged 7003, and parses it back field by
 * field. Only fixed-width numbers and UTF strings occur. The numbers take 4 + 2 + 4 bytes before
 * the strings and 4 + 2 + 4 after them, 20 bytes in all, plus the three encoded strings.
 */
using System;
using Albevex.Serialization;
using Albevex.Ported.Netty;
using Albevex.Common;
namespace generated.com.albevex.clanserver.messages.request {
public class LoginJoinRequestBinarySerializer : ICommandSerializer
{
    private Logger logger;
    private BinarySerializer serializer;

    public  LoginJoinRequestBinarySerializer(Logger logger, BinarySerializer serializer) 
    {
        this.logger = logger;
        this.serializer = serializer;
    }

    public void serializeCommand(object objSelf, ChannelBuffer stream) 
    {
        LoginJoinRequest self = (LoginJoinRequest) objSelf;

        /* serializeHeader */
        int headerPosition = stream.writerIndex();
        stream.ensureWritableBytes(7);
        // Jumps past the header slot, because the header needs the payload size, which is known
        // only at the end.
        stream.writerIndex(headerPosition + 7);
        
						stream.writeInt(self.protocolVersion);
					stream.writeShort(self.socialId);
					stream.writeInt(self.profileId);
			BinarySerializeUtils.writeUTF(stream, self.socialProfileId);
			BinarySerializeUtils.writeUTF(stream, self.name);
			BinarySerializeUtils.writeUTF(stream, self.sessionKey);
					stream.writeInt(self.clanId);
					stream.writeShort(self.hostSocialId);
					stream.writeInt(self.hostProfileId);
        // For example, a write that starts at index 0 and ends at 57 gives 57 - 0 - 7 = 50 payload
        // bytes.
        int payloadSize = stream.writerIndex() - headerPosition - 7;
        stream.markWriterIndex();
        stream.writerIndex(headerPosition);

        /* write header */
        BinaryCommandHeaderUtils.writeHeader(stream, 7003, payloadSize);
        // Restores the end-of-payload position saved by markWriterIndex, so later writes append
        // after this message.
        stream.resetWriterIndex();
    }
    public object deserializeCommand(ChannelBuffer stream, short commandId, int length) {
        LoginJoinRequest self = new LoginJoinRequest();
        stream.markReaderIndex();
        try 
        {
            				self.protocolVersion = stream.readInt();
					self.socialId = stream.readShort();
					self.profileId = stream.readInt();
			self.socialProfileId = BinarySerializeUtils.readUTF(stream);
			self.name = BinarySerializeUtils.readUTF(stream);
			self.sessionKey = BinarySerializeUtils.readUTF(stream);
					self.clanId = stream.readInt();
					self.hostSocialId = stream.readShort();
					self.hostProfileId = stream.readInt();
            return self;
        }
        catch(Exception e) 
        {
            // Any exception ends parsing; the object is logged and null is returned.
            logger.error("in deserialization: " + e.ToString(), e);
            logger.error("self: " + self);
        }
        return null;
    }
}
}
