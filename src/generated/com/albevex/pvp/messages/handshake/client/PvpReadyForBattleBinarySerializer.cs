/*
 * Converts PvpReadyForBattle to bytes and back: a 7-byte header with command id 1023, followed by
 * a body holding only the battle id as an 8-byte long.
 */
using System;
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;

namespace generated.com.albevex.pvp.messages.handshake.client
{

	public class PvpReadyForBattleBinarySerializer : ICommandSerializer
	{
		private Logger logger;
		private BinarySerializer serializer;
		public PvpReadyForBattleBinarySerializer(Logger logger, BinarySerializer serializer)
		{
			this.logger = logger;
			this.serializer = serializer;
		}

		public void serializeCommand(Object objSelf, ChannelBuffer stream)
		{
			PvpReadyForBattle self = (PvpReadyForBattle)objSelf;
			int commandHeaderWriterIndex = stream.writerIndex();
			stream.ensureWritableBytes(7);
			stream.writerIndex(commandHeaderWriterIndex + 7);
			
			stream.writeLong(self.battleId);
			
			//<chain writer="writeLong" value="this.battleId" />
			int commandSize = stream.writerIndex() - commandHeaderWriterIndex - 7;
			// The body is only the long, so commandSize = (start + 7 + 8) - start - 7 = 8. The
			// header is written at the slot start, and the writer index then returns to the end of
			// the body.
			stream.markWriterIndex();
			stream.writerIndex(commandHeaderWriterIndex);
			BinaryCommandHeaderUtils.writeHeader(stream, 1023, commandSize);
			stream.resetWriterIndex();
		}

		public object deserializeCommand(ChannelBuffer stream, short commandId, int length)
		{
			PvpReadyForBattle self = new PvpReadyForBattle();
			stream.markReaderIndex();
			// With fewer than 8 readable bytes, readLong throws; the catch logs the failure and
			// returns null rather than a command.
			try {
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
