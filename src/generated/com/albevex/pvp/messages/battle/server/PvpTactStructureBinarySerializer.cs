/*
 * Writes and reads a PvpTactStructure as a nested body inside another command, with no header or
 * length of its own. The layout is a 16-bit count, then for each action a marker short followed by
 * the action's bytes. PvpBattleTactsBinarySerializer calls it once per tact, after writing its own
 * marker short for that tact. Reading failures are logged and give null.
 */
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;
using System;
using com=generated.com;

namespace generated.com.albevex.pvp.messages.battle.server
{
public class PvpTactStructureBinarySerializer : IStructureSerializer
	{
		private Logger logger;
		private BinarySerializer serializer;

		public PvpTactStructureBinarySerializer(Logger logger, BinarySerializer serializer)
		{
			this.logger = logger;
			this.serializer = serializer;
		}

		public void serializeStructure(object objSelf, ChannelBuffer stream)
		{
			PvpTactStructure self = (PvpTactStructure) objSelf;
			// writing pvpActions
			int pvpActionsLen = self.pvpActions != null ? self.pvpActions.Length : 0;
			// The count is written as 16 bits and read back unsigned. A null array goes out as
			// count 0.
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
		}

		public object deserializeStructure(ChannelBuffer stream)
		{
			PvpTactStructure self = new PvpTactStructure();
			try
			{
				// reading pvpActions
				int pvpActions_length = stream.readUnsignedShort();
				var pvpActions_value = new com.albevex.pvp.messages.battle.client.PvpActionStructure[pvpActions_length];
				for (int i = 0; i < pvpActions_length; i++)
				{
					// reading abstract structure ID
					stream.readShort();
					// Nested actions are read with deserializeStructure, not with the
					// ...AndConvert call that the command serializers use.
					com.albevex.pvp.messages.battle.client.PvpActionStructure pvpActions_element_value = (com.albevex.pvp.messages.battle.client.PvpActionStructure) serializer.getStructureSerializer<com.albevex.pvp.messages.battle.client.PvpActionStructure, com.albevex.pvp.messages.battle.client.PvpActionStructure>().deserializeStructure(stream);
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

		public object deserializeStructureAndConvert(ChannelBuffer stream)
		{
			// Only casts the result of deserializeStructure. A null from a failed read passes
			// through the cast as null.
			return (PvpTactStructure) this.deserializeStructure(stream);
		}
	}
}
