/*
 * Encodes and decodes ModifyBattleDeckResponse. The body is the status short followed by the
 * errors string in BinarySerializeUtils' UTF format, preceded by a 7-byte header slot. That slot
 * is filled afterwards with id 10015 and the body length. Decoding reads status then errors in
 * that order, and gives null after logging if a read throws.
 */
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;
using System;

namespace generated.com.albevex.orbix.messages.server
{
	public class ModifyBattleDeckResponseBinarySerializer : ICommandSerializer, ISerializer
	{
		private Logger logger;
		private BinarySerializer serializer;

		public ModifyBattleDeckResponseBinarySerializer(Logger logger, BinarySerializer serializer)
		{
			this.logger = logger;
			this.serializer = serializer;
		}

		public void serializeCommand(object objSelf, ChannelBuffer stream)
		{
			ModifyBattleDeckResponse self = (ModifyBattleDeckResponse)objSelf;

			int startPosition = stream.writerIndex();
			// Capacity is ensured before the index jumps past the slot, so the buffer can hold the
			// header that is written into it later.
			stream.ensureWritableBytes(7);
			stream.writerIndex(startPosition + 7);

			stream.writeShort(self.status);

			BinarySerializeUtils.writeUTF(stream, self.errors);

			// The length leaves out the 7 header bytes, so it is 2 plus whatever writeUTF wrote
			// for errors.
			int length = stream.writerIndex() - startPosition - 7;
			stream.markWriterIndex();
			stream.writerIndex(startPosition);
			BinaryCommandHeaderUtils.writeHeader(stream, 10015, length);
			stream.resetWriterIndex();
		}

		public object deserializeCommand(ChannelBuffer stream, short commandId, int length)
		{
			ModifyBattleDeckResponse self = new ModifyBattleDeckResponse();

			stream.markReaderIndex();
			try {
				short statusValue = stream.readShort();
				self.status = statusValue;

				self.errors = BinarySerializeUtils.readUTF(stream);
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
