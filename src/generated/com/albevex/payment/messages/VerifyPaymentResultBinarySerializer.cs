/*
 * Converts VerifyPaymentResult to and from the stream as command 304. The body mixes fixed-width
 * numbers and strings in one fixed order, and deserializeCommand must read them in that same
 * order. The header sits in 7 bytes reserved up front and is filled in once the body length is
 * known. A failed read is logged and yields null.
 */
using System;
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;

namespace generated.com.albevex.payment.messages
{
	public class VerifyPaymentResultBinarySerializer : ICommandSerializer {

		private Logger logger;
		private BinarySerializer serializer;

		public VerifyPaymentResultBinarySerializer(Logger logger, BinarySerializer serializer) {
			this.logger = logger;
			this.serializer = serializer;
		}

		/*
			Command: VerifyPaymentResult (id=304)
			Package: generated.com.albevex.payment.messages
		*/
		public void serializeCommand(object objSelf, ChannelBuffer stream) {
			VerifyPaymentResult self = (VerifyPaymentResult)objSelf;

			int _commandStartOffset = stream.writerIndex();
			stream.ensureWritableBytes(7);
			// Moves past the reserved header bytes; the body begins 7 bytes after the start.
			stream.writerIndex(_commandStartOffset + 7);

			// serialize parameter 'orderType'
			stream.writeShort(self.orderType);
			// serialize parameter 'count'
			stream.writeInt(self.count);
			// serialize parameter 'sessionKey'
			BinarySerializeUtils.writeUTF(stream, self.sessionKey);
			// serialize parameter 'result'
			stream.writeShort(self.result);
			// serialize parameter 'transactionId'
			BinarySerializeUtils.writeUTF(stream, self.transactionId);

			int _commandEndOffset = stream.writerIndex();
			// The fixed fields add 2 + 4 + 2 = 8 bytes, so the length is 8 plus the encoded sizes
			// of sessionKey and transactionId.
			int _commandLength = _commandEndOffset - _commandStartOffset - 7;
			stream.markWriterIndex();
			// Jumps back to the start to write id 304 and the length; the reset that follows
			// returns the writer to the saved end.
			stream.writerIndex(_commandStartOffset);
			BinaryCommandHeaderUtils.writeHeader(stream, 304, _commandLength);
			stream.resetWriterIndex();
		}
		public object deserializeCommand(ChannelBuffer stream, short commandId, int length) {
			VerifyPaymentResult self = new VerifyPaymentResult();			

			stream.markReaderIndex();
			try {
				// deserialize parameter 'orderType'					
				System.Int16 _shortOrderType355 = stream.readShort();
				// readShort gives a signed value, stored as is, which matches the signed short
				// written on the other side.
				self.orderType = _shortOrderType355;
				// deserialize parameter 'count'					
				self.count = stream.readInt();
				// deserialize parameter 'sessionKey'					
				self.sessionKey = BinarySerializeUtils.readUTF(stream);
				// deserialize parameter 'result'					
				System.Int16 _shortResult356 = stream.readShort();
				self.result = _shortResult356;
				// deserialize parameter 'transactionId'					
				self.transactionId = BinarySerializeUtils.readUTF(stream);
				return self;
			}
			catch (System.Exception error) {
				// The partial command is logged as well, then null is returned; callers must
				// handle null.
				logger.error("in deserialization: " + error.ToString(), error);
				logger.error("self: " + self.ToString());
			}
			return null;
		}
		
	}
}
