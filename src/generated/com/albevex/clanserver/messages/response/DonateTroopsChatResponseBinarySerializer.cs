/*
 * Turns a DonateTroopsChatResponse into bytes and back. It reserves a 7-byte header slot and
 * writes the service result short. It then rewinds to write the header with command id 17122 and
 * the payload length, and restores the writer position.
 */
namespace generated.com.albevex.clanserver.messages.response {
	using System;
	using Albevex.Ported.Netty;
	using Albevex.Serialization;
	
	public class DonateTroopsChatResponseBinarySerializer : ICommandSerializer {
		private Albevex.Common.Logger logger = null;
		private BinarySerializer serializer = null;
		
		public DonateTroopsChatResponseBinarySerializer(Albevex.Common.Logger logger, BinarySerializer serializer) {
			this.logger = logger;
			this.serializer = serializer;
		}
		
		public void serializeCommand(Object objSelf, ChannelBuffer stream) {
			DonateTroopsChatResponse self = (DonateTroopsChatResponse) objSelf;
			int offset = stream.writerIndex();
			stream.ensureWritableBytes(7);
			stream.writerIndex(offset + 7);
			stream.writeShort(self.serviceResult);
			{
				// Only the 2-byte result follows the header, so length is 2.
				int length = stream.writerIndex() - offset - 7;
				stream.markWriterIndex();
				stream.writerIndex(offset);
				BinaryCommandHeaderUtils.writeHeader(stream, 17122, length);
				stream.resetWriterIndex();
			}
		}
		
		public Object deserializeCommand(ChannelBuffer stream, short commandId, int length) {
			DonateTroopsChatResponse self = new DonateTroopsChatResponse();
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
