/*
 * Encodes and decodes OpenMissionChestResponse. A 7-byte header slot comes first, then status,
 * errors and the Chest, which the Chest structure serializer taken from the shared
 * BinarySerializer encodes. The slot is then filled with id 10132 and the body length. Decoding
 * reads the same sequence and gives null after logging if any step throws.
 */
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;
using System;

namespace generated.com.albevex.orbix.messages.server
{
	public class OpenMissionChestResponseBinarySerializer : ICommandSerializer, ISerializer
	{
		private Logger logger;
		private BinarySerializer serializer;

		public OpenMissionChestResponseBinarySerializer(Logger logger, BinarySerializer serializer)
		{
			this.logger = logger;
			this.serializer = serializer;
		}

		public void serializeCommand(object objSelf, ChannelBuffer stream)
		{
			OpenMissionChestResponse self = (OpenMissionChestResponse)objSelf;

			int startPosition = stream.writerIndex();
			stream.ensureWritableBytes(7);
			stream.writerIndex(startPosition + 7);

			stream.writeShort(self.status);

			BinarySerializeUtils.writeUTF(stream, self.errors);

			// A 16-bit value 1 precedes the chest structure. The reader skips it with readShort,
			// so writer and reader must both keep it for the chest bytes to line up.
			stream.writeShort(1);
			serializer.getStructureSerializer<generated.com.albevex.orbix.messages.structures.Chest, generated.com.albevex.orbix.messages.structures.Chest>()
				.serializeStructure(self.chest, stream);

			int length = stream.writerIndex() - startPosition - 7;
			stream.markWriterIndex();
			stream.writerIndex(startPosition);
			BinaryCommandHeaderUtils.writeHeader(stream, 10132, length);
			stream.resetWriterIndex();
		}

		public object deserializeCommand(ChannelBuffer stream, short commandId, int length)
		{
			OpenMissionChestResponse self = new OpenMissionChestResponse();

			stream.markReaderIndex();
			try {
				short statusValue = stream.readShort();
				self.status = statusValue;

				self.errors = BinarySerializeUtils.readUTF(stream);
				stream.readShort();
				// The structure serializer returns a general result that is cast to Chest. A
				// mismatch throws here and ends in the catch, giving null.
				self.chest = (generated.com.albevex.orbix.messages.structures.Chest)serializer.getStructureSerializer<generated.com.albevex.orbix.messages.structures.Chest, generated.com.albevex.orbix.messages.structures.Chest>()
					.deserializeStructureAndConvert(stream);
				return self;
			} catch (Exception e)
			{
				logger.error("in deserialization: " + e.ToString(), e);
				logger.error("self: " + self);
			}

			return null;
		}
	}
}
