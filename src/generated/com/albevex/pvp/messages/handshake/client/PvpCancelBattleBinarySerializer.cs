/*
 * Writes a PvpCancelBattle as a 7-byte header slot and a fixed 10-byte body, battleId (8 bytes)
 * then error (2), and reads the body back in that order. The header is written last, at the start
 * of the slot, with command id 1004 and the body length. Reading failures are logged and return
 * null.
 */
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;
using System;
using com=generated.com;

namespace generated.com.albevex.pvp.messages.handshake.client
{
public class PvpCancelBattleBinarySerializer : ICommandSerializer
	{
		private Logger logger;
		private BinarySerializer serializer;

		public PvpCancelBattleBinarySerializer(Logger logger, BinarySerializer serializer)
		{
			this.logger = logger;
			this.serializer = serializer;
		}

		public void serializeCommand(object objSelf, ChannelBuffer stream)
		{
			PvpCancelBattle self = (PvpCancelBattle) objSelf;
			int lengthIndex = stream.writerIndex();
			int commandLength = 0;
			stream.ensureWritableBytes(7);
			stream.writerIndex(lengthIndex + 7);
			// writing battleId
			stream.writeLong(self.battleId);
			// writing error
			stream.writeShort(self.error);
			stream.markWriterIndex();
			// Always 8 + 2 = 10 here, since both fields have a fixed size.
			commandLength = stream.writerIndex() - lengthIndex - 7;
			stream.writerIndex(lengthIndex);
			BinaryCommandHeaderUtils.writeHeader(stream, 1004, commandLength);
			// Returns the writer to the end of the body, past the header.
			stream.resetWriterIndex();
		}

		public object deserializeCommand(ChannelBuffer stream, short commandId, int length)
		{
			PvpCancelBattle self = new PvpCancelBattle();
			stream.markReaderIndex();
			try
			{
				// reading battleId
				long battleId_value = stream.readLong();
				self.battleId = battleId_value;
				// reading error
				short error_value = stream.readShort();
				self.error = error_value;
				return self;
			}
			catch (Exception e)
			{
				logger.error("in deserialization: " + e.ToString(), e);
				logger.error("self: " + self);
			}
			return null;
		}
	}
}
