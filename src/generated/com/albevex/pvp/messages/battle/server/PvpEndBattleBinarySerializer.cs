/*
 * Writes a PvpEndBattle as a 7-byte header slot plus a fixed 19-byte body, and reads the body back
 * in the same order. The body is battleId (8 bytes), battleResult (2), chestTypeId (4), cups (4)
 * and confirmed (1), so both methods must keep that sequence. The header is filled in last with
 * command id 1021 and the body length. A read failure is logged and yields null.
 */
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;
using System;
using com=generated.com;

namespace generated.com.albevex.pvp.messages.battle.server
{
public class PvpEndBattleBinarySerializer : ICommandSerializer
	{
		private Logger logger;
		private BinarySerializer serializer;

		public PvpEndBattleBinarySerializer(Logger logger, BinarySerializer serializer)
		{
			this.logger = logger;
			this.serializer = serializer;
		}

		public void serializeCommand(object objSelf, ChannelBuffer stream)
		{
			PvpEndBattle self = (PvpEndBattle) objSelf;
			int lengthIndex = stream.writerIndex();
			int commandLength = 0;
			stream.ensureWritableBytes(7);
			stream.writerIndex(lengthIndex + 7);
			// writing battleId
			stream.writeLong(self.battleId);
			// writing battleResult
			stream.writeShort(self.battleResult);
			// writing chestTypeId
			stream.writeInt(self.chestTypeId);
			// writing cups
			stream.writeInt(self.cups);
			// writing confirmed
			stream.writeByte(self.confirmed ? (byte)0xFF : (byte)0x00);
			stream.markWriterIndex();
			// There are no variable-length fields, so this is 8 + 2 + 4 + 4 + 1 = 19 every time.
			commandLength = stream.writerIndex() - lengthIndex - 7;
			stream.writerIndex(lengthIndex);
			BinaryCommandHeaderUtils.writeHeader(stream, 1021, commandLength);
			stream.resetWriterIndex();
		}

		public object deserializeCommand(ChannelBuffer stream, short commandId, int length)
		{
			PvpEndBattle self = new PvpEndBattle();
			stream.markReaderIndex();
			try
			{
				// reading battleId
				long battleId_value = stream.readLong();
				self.battleId = battleId_value;
				// reading battleResult
				short battleResult_value = stream.readShort();
				self.battleResult = battleResult_value;
				// reading chestTypeId
				int chestTypeId_value = stream.readInt();
				self.chestTypeId = chestTypeId_value;
				// reading cups
				int cups_value = stream.readInt();
				self.cups = cups_value;
				// reading confirmed
				bool confirmed_value = stream.readByte() != 0x00;
				// Any nonzero byte counts as true, which matches the 0xFF the writer uses for
				// true.
				self.confirmed = confirmed_value;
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
