/*
 * Serializes RemoveObstacle as a header carrying 25 and the payload length, followed by layer and
 * sectorId as single bytes, and reads those two bytes back in that order.
 */
using generated.com.albevex.orbix.messages.client;
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;
using System;

namespace generated.com.albevex.orbix.messages.client
{
	public class RemoveObstacleBinarySerializer : ICommandSerializer, ISerializer
	{
		private Logger logger;

		private BinarySerializer serializer;

		public RemoveObstacleBinarySerializer(Logger logger, BinarySerializer serializer)
		{
			this.logger = logger;
			this.serializer = serializer;
		}

		public void serializeCommand(object objSelf, ChannelBuffer stream)
		{
			RemoveObstacle removeObstacle = (RemoveObstacle)objSelf;
			int num = stream.writerIndex();
			// Reserves 7 bytes for the header, written afterwards once the payload length is
			// known.
			stream.ensureWritableBytes(7);
			stream.writerIndex(num + 7);
			stream.writeByte(removeObstacle.layer);
			stream.writeByte(removeObstacle.sectorId);
			// Example: from writer index 50 the two bytes end at 59, giving 59 - 50 - 7 = 2.
			int num2 = stream.writerIndex() - num - 7;
			// Marks the payload end so the writer can jump back to fill the header and then return
			// here.
			stream.markWriterIndex();
			stream.writerIndex(num);
			BinaryCommandHeaderUtils.writeHeader(stream, (short)25, num2);
			stream.resetWriterIndex();
		}

		public object deserializeCommand(ChannelBuffer stream, short commandId, int length)
		{
			RemoveObstacle removeObstacle = new RemoveObstacle();
			stream.markReaderIndex();
			try
			{
				byte value = stream.readByte();
				removeObstacle.layer = value;
				removeObstacle.sectorId = stream.readByte();
				return removeObstacle;
			}
			catch (Exception e)
			{
				logger.error("in deserialization: " + e, e);
				logger.error("self: " + removeObstacle);
			}
			return null;
		}
	}
}
