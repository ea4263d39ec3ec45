/*
 * Turns an ExpelFromClanResponse into bytes and back. It reserves a 7-byte header slot and writes
 * serviceResult, socialId and profileId. It then rewinds to fill in the header with command id
 * 17104 and the payload length.
 */
namespace generated.com.albevex.clanserver.messages.response {
	using System;
	using Albevex.Ported.Netty;
	using Albevex.Serialization;
	
	public class ExpelFromClanResponseBinarySerializer : ICommandSerializer {
		private Albevex.Common.Logger logger = null;
		private BinarySerializer serializer = null;
		
		public ExpelFromClanResponseBinarySerializer(Albevex.Common.Logger logger, BinarySerializer serializer) {
			this.logger = logger;
			this.serializer = serializer;
		}
		
		public void serializeCommand(Object objSelf, ChannelBuffer stream) {
			ExpelFromClanResponse self = (ExpelFromClanResponse) objSelf;
			int offset = stream.writerIndex();
			stream.ensureWritableBytes(7);
			stream.writerIndex(offset + 7);
			stream.writeShort(self.serviceResult);
			stream.writeShort(self.socialId);
			stream.writeInt(self.profileId);
			{
				// Payload is 2 + 2 + 4 = 8 bytes, so length is 8.
				int length = stream.writerIndex() - offset - 7;
				stream.markWriterIndex();
				stream.writerIndex(offset);
				BinaryCommandHeaderUtils.writeHeader(stream, 17104, length);
				stream.resetWriterIndex();
			}
		}
		
		public Object deserializeCommand(ChannelBuffer stream, short commandId, int length) {
			ExpelFromClanResponse self = new ExpelFromClanResponse();
			stream.markReaderIndex();
			try {
				short serviceResult = stream.readShort();
				self.serviceResult = serviceResult;
				// socialId and profileId are read in the order they were written.
				self.socialId = stream.readShort();
				self.profileId = stream.readInt();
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
