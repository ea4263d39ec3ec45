/*
 * Converts PvpBattleCreationFailure to bytes and back under command id 2003. The body is the long
 * battle id, int participant, byte platform id, short result code and UTF parameter string. That
 * is 8+4+1+2 = 15 fixed bytes plus the string, behind a 7-byte header patched with the size at the
 * end.
 */
using System;
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;

namespace generated.com.albevex.pvp.messages.handshake.server
{

	public class PvpBattleCreationFailureBinarySerializer : ICommandSerializer
	{
		private Logger logger;
		private BinarySerializer serializer;
		public PvpBattleCreationFailureBinarySerializer(Logger logger, BinarySerializer serializer)
		{
			this.logger = logger;
			this.serializer = serializer;
		}

		public void serializeCommand(Object objSelf, ChannelBuffer stream)
		{
			PvpBattleCreationFailure self = (PvpBattleCreationFailure)objSelf;
			int commandHeaderWriterIndex = stream.writerIndex();
			stream.ensureWritableBytes(7);
			// The header slot is skipped now because its size field depends on the string's
			// encoded length, which is known only after writing.
			stream.writerIndex(commandHeaderWriterIndex + 7);
			
			stream.writeLong(self.battleId);
			stream.writeInt(self.participant);
			stream.writeByte(self.platformId);
			stream.writeShort(self.callToBattleResult);
			BinarySerializeUtils.writeUTF(stream, self.paramsSet);
			
			//<chain writer="writeLong" value="this.battleId" />
			//<chain writer="writeInt" value="this.participant" />
			//<chain writer="writeByte" value="this.platformId" />
			//<chain writer="writeShort" value="this.callToBattleResult" />
			//<chain writer="writeUTF" value="this.paramsSet" />
			int commandSize = stream.writerIndex() - commandHeaderWriterIndex - 7;
			// After the header is written at the slot start, the writer index goes back to the end
			// of the body so that later writes follow it.
			stream.markWriterIndex();
			stream.writerIndex(commandHeaderWriterIndex);
			BinaryCommandHeaderUtils.writeHeader(stream, 2003, commandSize);
			stream.resetWriterIndex();
		}

		public object deserializeCommand(ChannelBuffer stream, short commandId, int length)
		{
			PvpBattleCreationFailure self = new PvpBattleCreationFailure();
			stream.markReaderIndex();
			// The reads follow the write order exactly. A short or bad buffer throws, the partial
			// command is logged, and the method returns null.
			try {
				self.battleId = stream.readLong();
				self.participant = stream.readInt();
				self.platformId = stream.readByte();
				Int16 callToBattleResult = stream.readShort();
				self.callToBattleResult = callToBattleResult;
				self.paramsSet = BinarySerializeUtils.readUTF(stream);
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
