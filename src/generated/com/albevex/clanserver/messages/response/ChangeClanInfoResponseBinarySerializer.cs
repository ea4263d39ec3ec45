/*
 * Turns a ChangeClanInfoResponse into bytes and back. It writes a 7-byte header slot and then the
 * service result short, and goes back to fill the header with command id 17116 and the payload
 * size. Reading takes the short back.
 */
namespace generated.com.albevex.clanserver.messages.response {
	using System;
	using Albevex.Ported.Netty;
	using Albevex.Serialization;
	
	public class ChangeClanInfoResponseBinarySerializer : ICommandSerializer {
		private Albevex.Common.Logger logger = null;
		private BinarySerializer serializer = null;
		
		public ChangeClanInfoResponseBinarySerializer(Albevex.Common.Logger logger, BinarySerializer serializer) {
			this.logger = logger;
			this.serializer = serializer;
		}
		
		public void serializeCommand(Object objSelf, ChannelBuffer stream) {
			ChangeClanInfoResponse self = (ChangeClanInfoResponse) objSelf;
			int offset = stream.writerIndex();
			stream.ensureWritableBytes(7);
			stream.writerIndex(offset + 7);
			stream.writeShort(self.serviceResult);
			{
				// Only the 2-byte service result follows the header, so length is 2.
				int length = stream.writerIndex() - offset - 7;
				stream.markWriterIndex();
				stream.writerIndex(offset);
				BinaryCommandHeaderUtils.writeHeader(stream, 17116, length);
				stream.resetWriterIndex();
			}
		}
		
		public Object deserializeCommand(ChannelBuffer stream, short commandId, int length) {
			ChangeClanInfoResponse self = new ChangeClanInfoResponse();
			stream.markReaderIndex();
			try {
				short serviceResult = stream.readShort();
				self.serviceResult = serviceResult;
				return self;
			}
			catch(Exception ex) {
				logger.error("in deserialization: " + ex, ex);
				logger.error("self: " + self);
			}
			return null;
		}
	}
}
