/*
 * Writes the status short and UTF error string after a reserved 7-byte gap, rewinds to put the
 * header with the body length into that gap, then resets the writer to the body's end. Reading
 * follows the same order as writing.
 */
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;
using generated.com.albevex.orbix.messages.server;
using System;
namespace generated.com.albevex.orbix.messages.server{
	public class BoostActivateCoreResponseBinarySerializer : ICommandSerializer {
		private Logger logger;
		private BinarySerializer serializer;
		public BoostActivateCoreResponseBinarySerializer(Logger logger, BinarySerializer serializer) {
			this.logger = logger;
			this.serializer = serializer;
		}
		public void serializeCommand(object objSelf, ChannelBuffer stream) {
			BoostActivateCoreResponse self = (BoostActivateCoreResponse)objSelf;
			int headerIndex = stream.writerIndex();
            stream.ensureWritableBytes(7);
            stream.writerIndex(headerIndex + 7);
			stream.writeShort(self.status);
			BinarySerializeUtils.writeUTF(stream, self.errors);
			// With a headerIndex of 0 and the error string ending at index 12, the body length is
			// 12 - 0 - 7 = 5 bytes.
			int length =  stream.writerIndex() - headerIndex - 7;
			stream.markWriterIndex();
            stream.writerIndex(headerIndex);
			BinaryCommandHeaderUtils.writeHeader(stream, 10030, length);
            stream.resetWriterIndex();
		}
		public object deserializeCommand(ChannelBuffer stream, short commandId, int length) {
			BoostActivateCoreResponse self = new BoostActivateCoreResponse();
			stream.markReaderIndex();
			try {	
				short newStatus = stream.readShort();
				self.status = newStatus;
				self.errors = BinarySerializeUtils.readUTF(stream);
				return self;
			}
			catch (Exception e) {
				// Any read failure is logged together with the partial message and turned into a
				// null result.
				logger.error ("in deserialization: " + e.ToString(), e);
				logger.error ("self: " + self);
			}
			return null;
		}
	}
}
