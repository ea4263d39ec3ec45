/*
 * Serializes UpgradeBuilding as a header carrying 6 and the payload length, followed by layer and
 * sectorId as single bytes, and reads the two bytes back in that order.
 */
using generated.com.albevex.orbix.messages.client;
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;
using System;

namespace generated.com.albevex.orbix.messages.client
{
	public class UpgradeBuildingBinarySerializer : ICommandSerializer, ISerializer
	{
		private Logger logger;

		private BinarySerializer serializer;

		public UpgradeBuildingBinarySerializer(Logger logger, BinarySerializer serializer)
		{
			this.logger = logger;
			this.serializer = serializer;
		}

		public void serializeCommand(object objSelf, ChannelBuffer stream)
		{
			UpgradeBuilding upgradeBuilding = (UpgradeBuilding)objSelf;
			int num = stream.writerIndex();
			// Reserves 7 bytes for the header, filled in once the payload length is known.
			stream.ensureWritableBytes(7);
			stream.writerIndex(num + 7);
			stream.writeByte(upgradeBuilding.layer);
			stream.writeByte(upgradeBuilding.sectorId);
			// Example: writer from 10 to 19 gives 19 - 10 - 7 = 2 payload bytes.
			int num2 = stream.writerIndex() - num - 7;
			// Marking the payload end lets the writer return there after the header is written at
			// the start.
			stream.markWriterIndex();
			stream.writerIndex(num);
			BinaryCommandHeaderUtils.writeHeader(stream, (short)6, num2);
			stream.resetWriterIndex();
		}

		public object deserializeCommand(ChannelBuffer stream, short commandId, int length)
		{
			UpgradeBuilding upgradeBuilding = new UpgradeBuilding();
			stream.markReaderIndex();
			try
			{
				byte value = stream.readByte();
				upgradeBuilding.layer = value;
				upgradeBuilding.sectorId = stream.readByte();
				return upgradeBuilding;
			}
			catch (Exception e)
			{
				logger.error("in deserialization: " + e, e);
				logger.error("self: " + upgradeBuilding);
			}
			return null;
		}
	}
}
