/*
 * Writes a PvpJoinAsWatcherRequest behind a 7-byte header slot and reads it back field by field in
 * the same order: profileId, uid, platformId, mainSessionKey, mainServerId, battleId. The two
 * strings go through BinarySerializeUtils, so the body length varies and is measured only after
 * writing. The header then gets command id 1028 and that length. Read failures are logged and
 * yield null.
 */
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;
using System;
using com=generated.com;

namespace generated.com.albevex.pvp.messages.handshake.client
{
public class PvpJoinAsWatcherRequestBinarySerializer : ICommandSerializer
	{
		private Logger logger;
		private BinarySerializer serializer;

		public PvpJoinAsWatcherRequestBinarySerializer(Logger logger, BinarySerializer serializer)
		{
			this.logger = logger;
			this.serializer = serializer;
		}

		public void serializeCommand(object objSelf, ChannelBuffer stream)
		{
			PvpJoinAsWatcherRequest self = (PvpJoinAsWatcherRequest) objSelf;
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
			// writing battleId
			stream.writeLong(self.battleId);
			stream.markWriterIndex();
			// The fixed parts are 4 + 1 + 2 + 8 = 15 bytes, plus whatever writeUTF produced for
			// the two strings.
			commandLength = stream.writerIndex() - lengthIndex - 7;
			stream.writerIndex(lengthIndex);
			BinaryCommandHeaderUtils.writeHeader(stream, 1028, commandLength);
			stream.resetWriterIndex();
		}

		public object deserializeCommand(ChannelBuffer stream, short commandId, int length)
		{
			PvpJoinAsWatcherRequest self = new PvpJoinAsWatcherRequest();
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
				// reading battleId
				long battleId_value = stream.readLong();
				self.battleId = battleId_value;
				return self;
			}
			catch (Exception e)
			{
				logger.error("in deserialization: " + e.ToString(), e);
				// The logged text comes from ToString, which masks the session key.
				logger.error("self: " + self);
			}
			return null;
		}
	}
}
