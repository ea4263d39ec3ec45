/*
 * Converts a LevelToLobbyDelay command to and from a binary buffer. serializeCommand reserves a
 * 7-byte header slot, writes a 16-bit element count and then each LevelToLobbyDelayStructure
 * through the shared BinarySerializer. It then goes back and fills the slot with command id 10016
 * and the payload length. deserializeCommand reads the same layout in the same order, and returns
 * null after logging if any read throws.
 */
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;
using System;

namespace generated.com.albevex.orbix.messages.server
{
	public class LevelToLobbyDelayBinarySerializer : ICommandSerializer, ISerializer
	{
		private Logger logger;
		private BinarySerializer serializer;

		public LevelToLobbyDelayBinarySerializer(Logger logger, BinarySerializer serializer)
		{
			this.logger = logger;
			this.serializer = serializer;
		}

		public void serializeCommand(object objSelf, ChannelBuffer stream)
		{
			LevelToLobbyDelay self = (LevelToLobbyDelay)objSelf;

			int startPosition = stream.writerIndex();
			// The slot is skipped, not filled, because the payload length is only known once the
			// body is written.
			stream.ensureWritableBytes(7);
			stream.writerIndex(startPosition + 7);

			// A null array is written as count 0, so it reads back as an empty array rather than
			// null.
			int valuesSize = self.values != null ? self.values.Length : 0;
			stream.writeShort((short)(valuesSize & 0xFFFF));
			if (valuesSize > 0) {
				for (int valuesIndex = 0; valuesIndex < valuesSize; valuesIndex++) {
					generated.com.albevex.orbix.model.LevelToLobbyDelayStructure valuesValue = self.values[valuesIndex];
					// A 16-bit value 1 goes ahead of each element, and the reader consumes and
					// discards it, so both sides must keep it or every later field shifts.
					stream.writeShort(1);
					serializer.getStructureSerializer<generated.com.albevex.orbix.model.LevelToLobbyDelayStructure, generated.com.albevex.orbix.model.LevelToLobbyDelayStructure>()
						.serializeStructure(valuesValue, stream);
				}
			}

			int length = stream.writerIndex() - startPosition - 7;
			// The mark keeps the payload end, so resetWriterIndex puts the writer back after the
			// body once the header is written. For example, a start of 100 with an empty array
			// ends at 109, giving length 2.
			stream.markWriterIndex();
			stream.writerIndex(startPosition);
			BinaryCommandHeaderUtils.writeHeader(stream, 10016, length);
			stream.resetWriterIndex();
		}

		public object deserializeCommand(ChannelBuffer stream, short commandId, int length)
		{
			LevelToLobbyDelay self = new LevelToLobbyDelay();

			stream.markReaderIndex();
			try {
				// Read as unsigned, so the count runs from 0 to 65,535.
				int valuesSize = stream.readUnsignedShort();
				generated.com.albevex.orbix.model.LevelToLobbyDelayStructure[] valuesValue = new generated.com.albevex.orbix.model.LevelToLobbyDelayStructure[valuesSize];
				for (int valuesIndex = 0; valuesIndex < valuesSize; valuesIndex++) {
					stream.readShort();
					valuesValue[valuesIndex] = (generated.com.albevex.orbix.model.LevelToLobbyDelayStructure)serializer.getStructureSerializer<generated.com.albevex.orbix.model.LevelToLobbyDelayStructure, generated.com.albevex.orbix.model.LevelToLobbyDelayStructure>()
						.deserializeStructureAndConvert(stream);
				}
				self.values = valuesValue;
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
