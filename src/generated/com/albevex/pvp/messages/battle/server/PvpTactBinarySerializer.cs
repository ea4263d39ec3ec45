/*
 * Writes a PvpTact into a ChannelBuffer and reads it back. serializeCommand reserves 7 bytes for a
 * header and writes battleId, tactNum and the counted action list. It then rewinds to write the
 * header with command id 1008 and the body length, and returns the writer to the end of the body.
 * deserializeCommand reads the same fields in the same order. Each action is preceded by a short
 * that the writer sets to 1 and the reader discards. A failure while reading is logged and null is
 * returned.
 */
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;
using System;
using com=generated.com;

namespace generated.com.albevex.pvp.messages.battle.server
{
public class PvpTactBinarySerializer : ICommandSerializer
	{
		private Logger logger;
		private BinarySerializer serializer;

		public PvpTactBinarySerializer(Logger logger, BinarySerializer serializer)
		{
			this.logger = logger;
			this.serializer = serializer;
		}

		public void serializeCommand(object objSelf, ChannelBuffer stream)
		{
			PvpTact self = (PvpTact) objSelf;
			int lengthIndex = stream.writerIndex();
			int commandLength = 0;
			stream.ensureWritableBytes(7);
			stream.writerIndex(lengthIndex + 7);
			// writing battleId
			stream.writeLong(self.battleId);
			// writing tactNum
			stream.writeInt(self.tactNum);
			// writing pvpActions
			int pvpActionsLen = self.pvpActions != null ? self.pvpActions.Length : 0;
			// The count is written as 16 bits and read back unsigned, so it allows 0 to 65535
			// actions. A null array counts as 0.
			stream.writeShort((short)(pvpActionsLen & 0xFFFF));
			if (pvpActionsLen > 0)
			{
				for (int i = 0; i < pvpActionsLen; i++)
				{
					com.albevex.pvp.messages.battle.client.PvpActionStructure pvpActions_element_value = self.pvpActions[i];
					stream.writeShort(1);
					serializer.getStructureSerializer<com.albevex.pvp.messages.battle.client.PvpActionStructure, com.albevex.pvp.messages.battle.client.PvpActionStructure>().serializeStructure(pvpActions_element_value, stream);
				}
			}
			stream.markWriterIndex();
			// The body size excludes the header. It is 8 + 4 + 2 bytes, plus 2 and the action's
			// own bytes for each action, so with no actions it is 14.
			commandLength = stream.writerIndex() - lengthIndex - 7;
			stream.writerIndex(lengthIndex);
			BinaryCommandHeaderUtils.writeHeader(stream, 1008, commandLength);
			stream.resetWriterIndex();
		}

		public object deserializeCommand(ChannelBuffer stream, short commandId, int length)
		{
			PvpTact self = new PvpTact();
			stream.markReaderIndex();
			try
			{
				// reading battleId
				long battleId_value = stream.readLong();
				self.battleId = battleId_value;
				// reading tactNum
				int tactNum_value = stream.readInt();
				self.tactNum = tactNum_value;
				// reading pvpActions
				int pvpActions_length = stream.readUnsignedShort();
				var pvpActions_value = new com.albevex.pvp.messages.battle.client.PvpActionStructure[pvpActions_length];
				for (int i = 0; i < pvpActions_length; i++)
				{
					// reading abstract structure ID
					stream.readShort();
					com.albevex.pvp.messages.battle.client.PvpActionStructure pvpActions_element_value = (com.albevex.pvp.messages.battle.client.PvpActionStructure) serializer.getStructureSerializer<com.albevex.pvp.messages.battle.client.PvpActionStructure, com.albevex.pvp.messages.battle.client.PvpActionStructure>().deserializeStructureAndConvert(stream);
					pvpActions_value[i] = pvpActions_element_value;
				}
				self.pvpActions = pvpActions_value;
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
