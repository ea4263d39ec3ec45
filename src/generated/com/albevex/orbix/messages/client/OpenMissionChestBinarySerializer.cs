/*
 * Writes and reads the OpenMissionChest command: missionId then chestId as ints, placed behind a
 * header carrying 132 and the payload length.
 */
using generated.com.albevex.orbix.messages.client;
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;
using System;

namespace generated.com.albevex.orbix.messages.client
{
	public class OpenMissionChestBinarySerializer : ICommandSerializer, ISerializer
	{
		private Logger logger;

		private BinarySerializer serializer;

		public OpenMissionChestBinarySerializer(Logger logger, BinarySerializer serializer)
		{
			this.logger = logger;
			this.serializer = serializer;
		}

		public void serializeCommand(object objSelf, ChannelBuffer stream)
		{
			OpenMissionChest openMissionChest = (OpenMissionChest)objSelf;
			int num = stream.writerIndex();
			// Reserves a 7-byte gap for the header, which can only be written once the payload
			// length is known.
			stream.ensureWritableBytes(7);
			stream.writerIndex(num + 7);
			stream.writeInt(openMissionChest.missionId);
			stream.writeInt(openMissionChest.chestId);
			// Example: starting at writer index 100, the two ints end at 115, so the length is 115
			// - 100 - 7 = 8.
			int num2 = stream.writerIndex() - num - 7;
			stream.markWriterIndex();
			stream.writerIndex(num);
			BinaryCommandHeaderUtils.writeHeader(stream, (short)132, num2);
			stream.resetWriterIndex();
		}

		public object deserializeCommand(ChannelBuffer stream, short commandId, int length)
		{
			OpenMissionChest openMissionChest = new OpenMissionChest();
			stream.markReaderIndex();
			try
			{
				openMissionChest.missionId = stream.readInt();
				openMissionChest.chestId = stream.readInt();
				return openMissionChest;
			}
			catch (Exception e)
			{
				// A read failure is logged with the partly filled command, and null is returned
				// instead of throwing.
				logger.error("in deserialization: " + e, e);
				logger.error("self: " + openMissionChest);
			}
			return null;
		}
	}
}
