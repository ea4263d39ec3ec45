/*
 * Writes status and errors into a body that starts 7 bytes past the current writer index, then
 * fills those 7 bytes with a header holding the body length and moves the writer back to the end.
 * Reading takes the status, then the errors, and on any exception it logs and returns null.
 */
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;
using generated.com.albevex.orbix.messages.server;
using System;
namespace generated.com.albevex.orbix.messages.server{
	public class BoostUpgradeResponseBinarySerializer : ICommandSerializer {
		private Logger logger;
		private BinarySerializer serializer;
		public BoostUpgradeResponseBinarySerializer(Logger logger, BinarySerializer serializer) {
			this.logger = logger;
			this.serializer = serializer;
		}
		public void serializeCommand(object objSelf, ChannelBuffer stream) {
			BoostUpgradeResponse self = (BoostUpgradeResponse)objSelf;
			int headerIndex = stream.writerIndex();
            stream.ensureWritableBytes(7);
            stream.writerIndex(headerIndex + 7);
			stream.writeShort(self.status);
			BinarySerializeUtils.writeUTF(stream, self.errors);
			int length =  stream.writerIndex() - headerIndex - 7;
			// Marking the body's end lets resetWriterIndex return there after the header has been
			// written at headerIndex.
			stream.markWriterIndex();
            stream.writerIndex(headerIndex);
			BinaryCommandHeaderUtils.writeHeader(stream, 10014, length);
            stream.resetWriterIndex();
		}
		public object deserializeCommand(ChannelBuffer stream, short commandId, int length) {
			BoostUpgradeResponse self = new BoostUpgradeResponse();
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
