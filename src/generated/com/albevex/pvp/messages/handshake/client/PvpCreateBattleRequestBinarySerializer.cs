/*
 * Writes a PvpCreateBattleRequest into a ChannelBuffer behind a 7-byte header slot and reads it
 * back in the same field order. The body mixes fixed-size fields, two strings written by
 * BinarySerializeUtils.writeUTF and a counted int list. Because of this, its length varies and is
 * measured only after writing. The header is then filled with command id 1001 and that length, and
 * the writer is returned to the end of the body. A read failure is logged with the partial request
 * and null is returned.
 */
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;
using System;
using com=generated.com;

namespace generated.com.albevex.pvp.messages.handshake.client
{
public class PvpCreateBattleRequestBinarySerializer : ICommandSerializer
	{
		private Logger logger;
		private BinarySerializer serializer;

		public PvpCreateBattleRequestBinarySerializer(Logger logger, BinarySerializer serializer)
		{
			this.logger = logger;
			this.serializer = serializer;
		}

		public void serializeCommand(object objSelf, ChannelBuffer stream)
		{
			PvpCreateBattleRequest self = (PvpCreateBattleRequest) objSelf;
			int lengthIndex = stream.writerIndex();
			int commandLength = 0;
			stream.ensureWritableBytes(7);
			stream.writerIndex(lengthIndex + 7);
			// writing profileId
			stream.writeInt(self.profileId);
			// writing uid
			BinarySerializeUtils.writeUTF(stream, self.uid);
			// writing platformId
			stream.writeByte(self.platformId);
			// writing mainSessionKey
			BinarySerializeUtils.writeUTF(stream, self.mainSessionKey);
			// writing mainServerId
			stream.writeShort(self.mainServerId);
			// writing battleType
			stream.writeShort(self.battleType);
			// writing participants
			int participantsLen = self.participants != null ? self.participants.Length : 0;
			// The count is written as 16 bits and read back unsigned, so it allows 0 to 65535
			// participants. A null array writes 0.
			stream.writeShort((short)(participantsLen & 0xFFFF));
			if (participantsLen > 0)
			{
				for (int i = 0; i < participantsLen; i++)
				{
					int participants_element_value = self.participants[i];
					stream.writeInt(participants_element_value);
				}
			}
			stream.markWriterIndex();
			// The body size varies with the two strings and the list. The fixed parts are 4 + 1 +
			// 2 + 2 + 2 = 11 bytes, plus 2 for the count, the encoded strings and 4 bytes per
			// participant.
			commandLength = stream.writerIndex() - lengthIndex - 7;
			stream.writerIndex(lengthIndex);
			BinaryCommandHeaderUtils.writeHeader(stream, 1001, commandLength);
			stream.resetWriterIndex();
		}

		public object deserializeCommand(ChannelBuffer stream, short commandId, int length)
		{
			PvpCreateBattleRequest self = new PvpCreateBattleRequest();
			stream.markReaderIndex();
			try
			{
				// reading profileId
				int profileId_value = stream.readInt();
				self.profileId = profileId_value;
				// reading uid
				string uid_value = BinarySerializeUtils.readUTF(stream);
				self.uid = uid_value;
				// reading platformId
				byte platformId_value = stream.readByte();
				self.platformId = platformId_value;
				// reading mainSessionKey
				string mainSessionKey_value = BinarySerializeUtils.readUTF(stream);
				self.mainSessionKey = mainSessionKey_value;
				// reading mainServerId
				short mainServerId_value = stream.readShort();
				self.mainServerId = mainServerId_value;
				// reading battleType
				short battleType_value = stream.readShort();
				self.battleType = battleType_value;
				// reading participants
				int participants_length = stream.readUnsignedShort();
				var participants_value = new int[participants_length];
				for (int i = 0; i < participants_length; i++)
				{
					int participants_element_value = stream.readInt();
					participants_value[i] = participants_element_value;
				}
				self.participants = participants_value;
				return self;
			}
			catch (Exception e)
			{
				logger.error("in deserialization: " + e.ToString(), e);
				// Logs through ToString, so the session key shows only as *** or null.
				logger.error("self: " + self);
			}
			return null;
		}
	}
}
