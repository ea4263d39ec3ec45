/*
 * Turns an UpdateRatingRequest into bytes and back. serializeCommand reserves 7 header bytes,
 * writes the fields, then rewinds to fill in the header with command id 7111 and the payload
 * length. deserializeCommand reads the same fields in the same order.
 */
namespace generated.com.albevex.clanserver.messages.request {
	using System;
	using Albevex.Ported.Netty;
	using Albevex.Serialization;
	
	public class UpdateRatingRequestBinarySerializer : ICommandSerializer {
		private Albevex.Common.Logger logger = null;
		private BinarySerializer serializer = null;
		
		public UpdateRatingRequestBinarySerializer(Albevex.Common.Logger logger, BinarySerializer serializer) {
			this.logger = logger;
			this.serializer = serializer;
		}
		
		public void serializeCommand(Object objSelf, ChannelBuffer stream) {
			UpdateRatingRequest self = (UpdateRatingRequest) objSelf;
			int offset = stream.writerIndex();
			stream.ensureWritableBytes(7);
			// Moves past the reserved header bytes so the payload starts right after them.
			stream.writerIndex(offset + 7);
			stream.writeShort(self.socialId);
			stream.writeInt(self.profileId);
			stream.writeInt(self.rating);
			stream.writeInt(self.ratingPoints);
			// The flag goes out as a single byte, 0xff for true and 0x00 for false.
			stream.writeByte((byte)(self.wipeRating ? 0xff : 0x00));
			{
				// Payload is 2 + 4 + 4 + 4 + 1 = 15 bytes here, so length is 15.
				int length = stream.writerIndex() - offset - 7;
				stream.markWriterIndex();
				stream.writerIndex(offset);
				BinaryCommandHeaderUtils.writeHeader(stream, 7111, length);
				stream.resetWriterIndex();
			}
		}
		
		public Object deserializeCommand(ChannelBuffer stream, short commandId, int length) {
			UpdateRatingRequest self = new UpdateRatingRequest();
			stream.markReaderIndex();
			try {
				self.socialId = stream.readShort();
				self.profileId = stream.readInt();
				self.rating = stream.readInt();
				self.ratingPoints = stream.readInt();
				// Any nonzero byte reads back as true, not only 0xff.
				self.wipeRating = (stream.readByte() != 0x00);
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
