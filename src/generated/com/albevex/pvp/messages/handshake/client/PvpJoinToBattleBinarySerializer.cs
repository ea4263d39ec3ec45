/*
 * Converts a PvpJoinToBattle command to bytes on a ChannelBuffer and back. serializeCommand
 * reserves a 7-byte header slot, writes the six fields, then goes back and fills the header with
 * command id 1002 and the body length. deserializeCommand reads the fields in the same order, so
 * the write and read sequences must always be changed together.
 */
using System;
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;

namespace generated.com.albevex.pvp.messages.handshake.client
{

	public class PvpJoinToBattleBinarySerializer : ICommandSerializer
	{
		private Logger logger;
		private BinarySerializer serializer;
		public PvpJoinToBattleBinarySerializer(Logger logger, BinarySerializer serializer)
		{
			this.logger = logger;
			this.serializer = serializer;
		}

		public void serializeCommand(Object objSelf, ChannelBuffer stream)
		{
			PvpJoinToBattle self = (PvpJoinToBattle)objSelf;
			int commandHeaderWriterIndex = stream.writerIndex();
			stream.ensureWritableBytes(7);
			// Moving the writer index past the slot makes the body start after the header;
			// ensureWritableBytes above makes room for this move first.
			stream.writerIndex(commandHeaderWriterIndex + 7);
			
			stream.writeInt(self.profileId);
			BinarySerializeUtils.writeUTF(stream, self.uid);
			stream.writeByte(self.platformId);
			BinarySerializeUtils.writeUTF(stream, self.mainSessionKey);
			stream.writeShort(self.mainServerId);
			stream.writeLong(self.battleId);
			
			//<chain writer="writeInt" value="this.profileId" />
			//<chain writer="writeUTF" value="this.uid" />
			//<chain writer="writeByte" value="this.platformId" />
			//<chain writer="writeUTF" value="this.mainSessionKey" />
			//<chain writer="writeShort" value="this.mainServerId" />
			//<chain writer="writeLong" value="this.battleId" />
			int commandSize = stream.writerIndex() - commandHeaderWriterIndex - 7;
			// The end of the body is marked so that resetWriterIndex can return there after the
			// header is written, and later writes append after the body instead of overwriting it.
			stream.markWriterIndex();
			stream.writerIndex(commandHeaderWriterIndex);
			BinaryCommandHeaderUtils.writeHeader(stream, 1002, commandSize);
			stream.resetWriterIndex();
		}

		public object deserializeCommand(ChannelBuffer stream, short commandId, int length)
		{
			PvpJoinToBattle self = new PvpJoinToBattle();
			stream.markReaderIndex();
			// If any read throws, for example on a short buffer, the catch logs the error and the
			// partly filled command, and the method returns null instead of throwing.
			try {
				self.profileId = stream.readInt();
				self.uid = BinarySerializeUtils.readUTF(stream);
				self.platformId = stream.readByte();
				self.mainSessionKey = BinarySerializeUtils.readUTF(stream);
				self.mainServerId = stream.readShort();
				self.battleId = stream.readLong();
				return self;
			}
			catch(Exception e) {
				logger.error("in deserialization: " + e.ToString(), e);
				logger.error("self: " + self);
			}
			return null;
		}
	}
}
