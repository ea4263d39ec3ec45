/*
 * Serializes UpgradeSpell as a header carrying 108 and the payload length, followed by itemId as
 * one byte, and reads that byte back on deserialization.
 */
using generated.com.albevex.orbix.messages.client;
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;
using System;

namespace generated.com.albevex.orbix.messages.client
{
	public class UpgradeSpellBinarySerializer : ICommandSerializer, ISerializer
	{
		private Logger logger;

		private BinarySerializer serializer;

		public UpgradeSpellBinarySerializer(Logger logger, BinarySerializer serializer)
		{
			this.logger = logger;
			this.serializer = serializer;
		}

		public void serializeCommand(object objSelf, ChannelBuffer stream)
		{
			UpgradeSpell upgradeSpell = (UpgradeSpell)objSelf;
			int num = stream.writerIndex();
			// Reserves 7 bytes for the header so it can be written after the payload length is
			// known.
			stream.ensureWritableBytes(7);
			stream.writerIndex(num + 7);
			stream.writeByte(upgradeSpell.itemId);
			// Example: writer from 30 to 38 gives 38 - 30 - 7 = 1.
			int num2 = stream.writerIndex() - num - 7;
			stream.markWriterIndex();
			stream.writerIndex(num);
			BinaryCommandHeaderUtils.writeHeader(stream, (short)108, num2);
			stream.resetWriterIndex();
		}

		public object deserializeCommand(ChannelBuffer stream, short commandId, int length)
		{
			UpgradeSpell upgradeSpell = new UpgradeSpell();
			stream.markReaderIndex();
			try
			{
				upgradeSpell.itemId = stream.readByte();
				return upgradeSpell;
			}
			catch (Exception e)
			{
				// A read failure is logged and null returned.
				logger.error("in deserialization: " + e, e);
				logger.error("self: " + upgradeSpell);
			}
			return null;
		}
	}
}
