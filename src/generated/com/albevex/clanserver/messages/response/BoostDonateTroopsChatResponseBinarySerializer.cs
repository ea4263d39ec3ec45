/*
 * Turns a BoostDonateTroopsChatResponse into bytes and back. serializeCommand reserves 7 header
 * bytes, writes serviceResult as a short and cost as an int, then rewinds to write the header with
 * command id 17124 and the payload size.
 */
namespace generated.com.albevex.clanserver.messages.response {
	using System;
	using Albevex.Ported.Netty;
	using Albevex.Serialization;
	
	public class BoostDonateTroopsChatResponseBinarySerializer : ICommandSerializer {
		private Albevex.Common.Logger logger = null;
		private BinarySerializer serializer = null;
		
		public BoostDonateTroopsChatResponseBinarySerializer(Albevex.Common.Logger logger, BinarySerializer serializer) {
			this.logger = logger;
			this.serializer = serializer;
		}
		
		public void serializeCommand(Object objSelf, ChannelBuffer stream) {
			BoostDonateTroopsChatResponse self = (BoostDonateTroopsChatResponse) objSelf;
			int offset = stream.writerIndex();
			stream.ensureWritableBytes(7);
			stream.writerIndex(offset + 7);
			stream.writeShort(self.serviceResult);
			stream.writeInt(self.cost);
			{
				// For this message the payload is 2 + 4 = 6 bytes.
				int length = stream.writerIndex() - offset - 7;
				// Marking the end first lets resetWriterIndex return past the payload once the
				// header is written; otherwise later writes would start inside the payload.
				stream.markWriterIndex();
				stream.writerIndex(offset);
				BinaryCommandHeaderUtils.writeHeader(stream, 17124, length);
				stream.resetWriterIndex();
			}
		}
		
		public Object deserializeCommand(ChannelBuffer stream, short commandId, int length) {
			BoostDonateTroopsChatResponse self = new BoostDonateTroopsChatResponse();
			stream.markReaderIndex();
			try {
				self.serviceResult = stream.readShort();
				self.cost = stream.readInt();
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
