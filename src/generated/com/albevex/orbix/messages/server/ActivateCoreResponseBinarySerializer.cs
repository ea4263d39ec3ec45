/*
 * Encodes and decodes the message holding a status, an error string and a byte array. The body is
 * written after a 7-byte gap, that gap is then filled with a header carrying the body length, and
 * the writer index is restored to the body's end. The array goes out as an unsigned 16-bit count
 * followed by one byte per element, and the reader expects exactly that order.
 */
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;
using generated.com.albevex.orbix.messages.server;
using System;
namespace generated.com.albevex.orbix.messages.server{
	public class ActivateCoreResponseBinarySerializer : ICommandSerializer {
		private Logger logger;
		private BinarySerializer serializer;
		public ActivateCoreResponseBinarySerializer(Logger logger, BinarySerializer serializer) {
			this.logger = logger;
			this.serializer = serializer;
		}
		public void serializeCommand(object objSelf, ChannelBuffer stream) {
			ActivateCoreResponse self = (ActivateCoreResponse)objSelf;
			int headerIndex = stream.writerIndex();
            stream.ensureWritableBytes(7);
            stream.writerIndex(headerIndex + 7);
			stream.writeShort(self.status);
			BinarySerializeUtils.writeUTF(stream, self.errors);
			// A null array is written the same way as an empty one: a zero count with no items.
			int newSourcePositionsArrayLength = self.newSourcePositions != null ? self.newSourcePositions.Length : 0;
            // Only the low 16 bits are kept: 40000 becomes the short -25536 here and reads back as
            // 40000 through readUnsignedShort.
            stream.writeShort((short)(newSourcePositionsArrayLength & 0xffff));
            if (newSourcePositionsArrayLength > 0) {
                for (int i = 0; i < newSourcePositionsArrayLength; i++) {
                    byte item0 = self.newSourcePositions[i];
                    stream.writeByte(item0);
                }
            }
			int length =  stream.writerIndex() - headerIndex - 7;
			stream.markWriterIndex();
            stream.writerIndex(headerIndex);
			BinaryCommandHeaderUtils.writeHeader(stream, 10028, length);
            stream.resetWriterIndex();
		}
		public object deserializeCommand(ChannelBuffer stream, short commandId, int length) {
			ActivateCoreResponse self = new ActivateCoreResponse();
			stream.markReaderIndex();
			try {	
				short newStatus = stream.readShort();
				self.status = newStatus;
				self.errors = BinarySerializeUtils.readUTF(stream);
				int newSourcePositionsArrayLength = stream.readUnsignedShort();
                // The decoded array is never null, because a zero count yields an empty array.
                byte[] newSourcePositions = new byte[newSourcePositionsArrayLength];
                for (int i = 0; i < newSourcePositionsArrayLength; i++) {
                    var item = stream.readByte();
                    newSourcePositions[i] = item;
                }
                self.newSourcePositions = newSourcePositions;
				return self;
			}
			catch (Exception e) {
				logger.error ("in deserialization: " + e.ToString(), e);
				logger.error ("self: " + self);
			}
			return null;
		}
	}
}
