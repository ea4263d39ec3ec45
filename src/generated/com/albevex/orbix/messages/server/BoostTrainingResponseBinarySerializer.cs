/*
 * Serializes the status and error string after a reserved 7-byte gap, then jumps back to write the
 * header with the body length there and returns the writer to the body's end. Deserializing reads
 * the status, then the errors, and returns null if either read throws.
 */
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;
using generated.com.albevex.orbix.messages.server;
using System;
namespace generated.com.albevex.orbix.messages.server{
	public class BoostTrainingResponseBinarySerializer : ICommandSerializer {
		private Logger logger;
		private BinarySerializer serializer;
		public BoostTrainingResponseBinarySerializer(Logger logger, BinarySerializer serializer) {
			this.logger = logger;
			this.serializer = serializer;
		}
		public void serializeCommand(object objSelf, ChannelBuffer stream) {
			BoostTrainingResponse self = (BoostTrainingResponse)objSelf;
			int headerIndex = stream.writerIndex();
            stream.ensureWritableBytes(7);
            stream.writerIndex(headerIndex + 7);
			stream.writeShort(self.status);
			BinarySerializeUtils.writeUTF(stream, self.errors);
			// The length is measured before the writer moves back, because after that the writer
			// index no longer marks the body's end.
			int length =  stream.writerIndex() - headerIndex - 7;
			stream.markWriterIndex();
            stream.writerIndex(headerIndex);
			BinaryCommandHeaderUtils.writeHeader(stream, 10019, length);
            stream.resetWriterIndex();
		}
		public object deserializeCommand(ChannelBuffer stream, short commandId, int length) {
			BoostTrainingResponse self = new BoostTrainingResponse();
			stream.markReaderIndex();
			try {	
				short newStatus = stream.readShort();
				self.status = newStatus;
				self.errors = BinarySerializeUtils.readUTF(stream);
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
