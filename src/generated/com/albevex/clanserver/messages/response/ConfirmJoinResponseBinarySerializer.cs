/*
 * Turns a ConfirmJoinResponse into bytes and back. A 7-byte header slot is reserved and the
 * service result short is written after it. The header is then filled in with command id 17121 and
 * the payload length.
 */
namespace generated.com.albevex.clanserver.messages.response {
	using System;
	using Albevex.Ported.Netty;
	using Albevex.Serialization;
	
	public class ConfirmJoinResponseBinarySerializer : ICommandSerializer {
		private Albevex.Common.Logger logger = null;
		private BinarySerializer serializer = null;
		
		public ConfirmJoinResponseBinarySerializer(Albevex.Common.Logger logger, BinarySerializer serializer) {
			this.logger = logger;
			this.serializer = serializer;
		}
		
		public void serializeCommand(Object objSelf, ChannelBuffer stream) {
			ConfirmJoinResponse self = (ConfirmJoinResponse) objSelf;
			int offset = stream.writerIndex();
			stream.ensureWritableBytes(7);
			stream.writerIndex(offset + 7);
			stream.writeShort(self.serviceResult);
			{
				// With only the 2-byte result written, length comes out as 2.
				int length = stream.writerIndex() - offset - 7;
				stream.markWriterIndex();
				stream.writerIndex(offset);
				BinaryCommandHeaderUtils.writeHeader(stream, 17121, length);
				stream.resetWriterIndex();
			}
		}
		
		public Object deserializeCommand(ChannelBuffer stream, short commandId, int length) {
			ConfirmJoinResponse self = new ConfirmJoinResponse();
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
