/*
 * Writes LoginCreateRequest as a 7-byte header plus payload, and reads it back. The payload is the
 * protocol version, social id and profile id, four UTF strings, the emblem as a counted byte list,
 * then the description, join rating and type, in that order. deserializeCommand mirrors this order
 * exactly, so any inserted or reordered field must change in both methods. The header carries the
 * payload size and the constant 7002.
 */
using System;
using Albevex.Serialization;
using Albevex.Ported.Netty;
using Albevex.Common;
namespace generated.com.albevex.clanserver.messages.request {
public class LoginCreateRequestBinarySerializer : ICommandSerializer
{
    private Logger logger;
    private BinarySerializer serializer;

    public  LoginCreateRequestBinarySerializer(Logger logger, BinarySerializer serializer) 
    {
        this.logger = logger;
        this.serializer = serializer;
    }

    public void serializeCommand(object objSelf, ChannelBuffer stream) 
    {
        LoginCreateRequest self = (LoginCreateRequest) objSelf;

        /* serializeHeader */
        int headerPosition = stream.writerIndex();
        // Room for the header is reserved first and filled in after the payload is written.
        stream.ensureWritableBytes(7);
        stream.writerIndex(headerPosition + 7);
        
						stream.writeInt(self.protocolVersion);
					stream.writeShort(self.socialId);
					stream.writeInt(self.profileId);
			BinarySerializeUtils.writeUTF(stream, self.socialProfileId);
			BinarySerializeUtils.writeUTF(stream, self.name);
			BinarySerializeUtils.writeUTF(stream, self.sessionKey);
			BinarySerializeUtils.writeUTF(stream, self.clanName);
		int clanEmblemlength = self.clanEmblem != null ? self.clanEmblem.Length : 0; 
		// The emblem length goes out as a 16-bit count, then one byte per element, so a 100-byte
		// emblem adds 102 bytes.
		stream.writeShort((short)(clanEmblemlength & 0xFFFF));
		if (clanEmblemlength > 0) {
			for (int i = 0; i < clanEmblemlength; i++ ) {
				byte elem = self.clanEmblem[i];
				stream.writeByte(elem);		
			}			
		}
			BinarySerializeUtils.writeUTF(stream, self.clanDescription);
					stream.writeInt(self.joinRating);
					stream.writeShort(self.type);
        // The payload size excludes the 7 header bytes.
        int payloadSize = stream.writerIndex() - headerPosition - 7;
        stream.markWriterIndex();
        stream.writerIndex(headerPosition);

        /* write header */
        BinaryCommandHeaderUtils.writeHeader(stream, 7002, payloadSize);
        // Moves the write position back to the end of the payload, which was marked before the
        // header write.
        stream.resetWriterIndex();
    }
    public object deserializeCommand(ChannelBuffer stream, short commandId, int length) {
        LoginCreateRequest self = new LoginCreateRequest();
        stream.markReaderIndex();
        try 
        {
            				self.protocolVersion = stream.readInt();
					self.socialId = stream.readShort();
					self.profileId = stream.readInt();
			self.socialProfileId = BinarySerializeUtils.readUTF(stream);
			self.name = BinarySerializeUtils.readUTF(stream);
			self.sessionKey = BinarySerializeUtils.readUTF(stream);
			self.clanName = BinarySerializeUtils.readUTF(stream);
			// The count is read unsigned, so it lies in 0..65535.
			int clanEmblemlength = (ushort) stream.readUnsignedShort();
			byte[] pClanEmblem = new byte[clanEmblemlength];
			for (int i = 0; i < clanEmblemlength; i++ ) {
				byte elem = stream.readByte();
				pClanEmblem[i] = elem;
			}
			self.clanEmblem = pClanEmblem;
			self.clanDescription = BinarySerializeUtils.readUTF(stream);
					self.joinRating = stream.readInt();
					short pType = stream.readShort();
					self.type = pType;
            return self;
        }
        catch(Exception e) 
        {
            // Failures are logged along with the fields read so far, and the caller gets null.
            logger.error("in deserialization: " + e.ToString(), e);
            logger.error("self: " + self);
        }
        return null;
    }
}
}
