/*
 * Writes a PvpEndBattleNotify as a header slot followed by the battle id and a counted list of
 * shorts. It then fills the header with command id 1027 and the body length. deserializeCommand
 * reads the body back in the same order. The logger is used only when reading fails, and in that
 * case null is returned.
 */
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;
using System;
using com=generated.com;

namespace generated.com.albevex.pvp.messages.battle.server
{
public class PvpEndBattleNotifyBinarySerializer : ICommandSerializer
	{
		private Logger logger;
		private BinarySerializer serializer;

		public PvpEndBattleNotifyBinarySerializer(Logger logger, BinarySerializer serializer)
		{
			this.logger = logger;
			this.serializer = serializer;
		}

		public void serializeCommand(object objSelf, ChannelBuffer stream)
		{
			PvpEndBattleNotify self = (PvpEndBattleNotify) objSelf;
			int lengthIndex = stream.writerIndex();
			int commandLength = 0;
			stream.ensureWritableBytes(7);
			stream.writerIndex(lengthIndex + 7);
			// writing battleId
			stream.writeLong(self.battleId);
			// writing result
			int resultLen = self.result != null ? self.result.Length : 0;
			// The count is written as 16 bits and read back unsigned, so it ranges from 0 to
			// 65535. A null result array goes out as count 0 and returns as an empty array.
			stream.writeShort((short)(resultLen & 0xFFFF));
			if (resultLen > 0)
			{
				for (int i = 0; i < resultLen; i++)
				{
					short result_element_value = self.result[i];
					stream.writeShort(result_element_value);
				}
			}
			stream.markWriterIndex();
			// The body is 8 bytes plus 2 for the count plus 2 per element. A result with two
			// entries gives 8 + 2 + 4 = 14 bytes.
			commandLength = stream.writerIndex() - lengthIndex - 7;
			stream.writerIndex(lengthIndex);
			BinaryCommandHeaderUtils.writeHeader(stream, 1027, commandLength);
			stream.resetWriterIndex();
		}

		public object deserializeCommand(ChannelBuffer stream, short commandId, int length)
		{
			PvpEndBattleNotify self = new PvpEndBattleNotify();
			stream.markReaderIndex();
			try
			{
				// reading battleId
				long battleId_value = stream.readLong();
				self.battleId = battleId_value;
				// reading result
				int result_length = stream.readUnsignedShort();
				var result_value = new short[result_length];
				// Each code is read back as a signed short, so the -1 value survives the round
				// trip.
				for (int i = 0; i < result_length; i++)
				{
					short result_element_value = stream.readShort();
					result_value[i] = result_element_value;
				}
				self.result = result_value;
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
