/*
 * Writes and reads the LoginError command. A 7-byte header slot is reserved, then the error short,
 * the ban reason int and endDate as a 32-bit count of thousands follow. The slot is then filled
 * with id 10002 and the payload length, which is always 10 bytes. Reading takes the fields back in
 * the same order, and yields null after logging if any read throws.
 */
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;
using System;

namespace generated.com.albevex.orbix.messages.server
{
	public class LoginErrorBinarySerializer : ICommandSerializer, ISerializer
	{
		private Logger logger;
		private BinarySerializer serializer;

		public LoginErrorBinarySerializer(Logger logger, BinarySerializer serializer)
		{
			this.logger = logger;
			this.serializer = serializer;
		}

		public void serializeCommand(object objSelf, ChannelBuffer stream)
		{
			LoginError self = (LoginError)objSelf;

			int startPosition = stream.writerIndex();
			stream.ensureWritableBytes(7);
			stream.writerIndex(startPosition + 7);

			stream.writeShort(self.error);

			stream.writeInt(self.banReason);

			// For example, an endDate of 5,500 is written as 5 and reads back as 5,000. The mask
			// keeps the low 32 bits.
			stream.writeInt((int)(self.endDate / 1000L & 0xffffffffL));

			int length = stream.writerIndex() - startPosition - 7;
			stream.markWriterIndex();
			stream.writerIndex(startPosition);
			BinaryCommandHeaderUtils.writeHeader(stream, 10002, length);
			stream.resetWriterIndex();
		}

		public object deserializeCommand(ChannelBuffer stream, short commandId, int length)
		{
			LoginError self = new LoginError();

			stream.markReaderIndex();
			try {
				short errorValue = stream.readShort();
				self.error = errorValue;

				self.banReason = stream.readInt();

				// Masking before the multiply treats the int as unsigned, so a bit pattern above
				// int.MaxValue comes back positive.
				self.endDate = (stream.readInt() & 0xffffffffL) * 1000L;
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
