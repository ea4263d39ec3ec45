/*
 * Converts GoogleVerifyInappPurchase to and from the stream as command 301. The body is three
 * strings written one after another. Their header is filled in afterwards from the measured body
 * length. Reading expects the header to be consumed already and returns null on any failure.
 */
using System;
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;

namespace generated.com.albevex.payment.messages
{
	public class GoogleVerifyInappPurchaseBinarySerializer : ICommandSerializer {

		private Logger logger;
		private BinarySerializer serializer;

		public GoogleVerifyInappPurchaseBinarySerializer(Logger logger, BinarySerializer serializer) {
			this.logger = logger;
			this.serializer = serializer;
		}

		/*
			Command: GoogleVerifyInappPurchase (id=301)
			Package: generated.com.albevex.payment.messages
		*/
		public void serializeCommand(object objSelf, ChannelBuffer stream) {
			GoogleVerifyInappPurchase self = (GoogleVerifyInappPurchase)objSelf;

			// The start is recorded so the 7 bytes reserved next can later be overwritten with the
			// header.
			int _commandStartOffset = stream.writerIndex();
			stream.ensureWritableBytes(7);
			stream.writerIndex(_commandStartOffset + 7);

			// serialize parameter 'productId'
			BinarySerializeUtils.writeUTF(stream, self.productId);
			// serialize parameter 'purchaseToken'
			BinarySerializeUtils.writeUTF(stream, self.purchaseToken);
			// serialize parameter 'sessionKey'
			BinarySerializeUtils.writeUTF(stream, self.sessionKey);

			int _commandEndOffset = stream.writerIndex();
			// The body holds only the three encoded strings, so the length is the sum of their
			// encoded sizes.
			int _commandLength = _commandEndOffset - _commandStartOffset - 7;
			stream.markWriterIndex();
			stream.writerIndex(_commandStartOffset);
			// Writes id 301 and the length over the reserved bytes; the reset that follows moves
			// the writer back to the end of the body.
			BinaryCommandHeaderUtils.writeHeader(stream, 301, _commandLength);
			stream.resetWriterIndex();
		}
		/// <summary>
		/// Reads productId, purchaseToken and sessionKey in exactly the order they were written,
		/// since the body carries no field names.
		/// </summary>
		public object deserializeCommand(ChannelBuffer stream, short commandId, int length) {
			GoogleVerifyInappPurchase self = new GoogleVerifyInappPurchase();			

			stream.markReaderIndex();
			try {
				// deserialize parameter 'productId'					
				self.productId = BinarySerializeUtils.readUTF(stream);
				// deserialize parameter 'purchaseToken'					
				self.purchaseToken = BinarySerializeUtils.readUTF(stream);
				// deserialize parameter 'sessionKey'					
				self.sessionKey = BinarySerializeUtils.readUTF(stream);
				return self;
			}
			catch (System.Exception error) {
				// On failure, logs the error and the partial command and returns null.
				logger.error("in deserialization: " + error.ToString(), error);
				logger.error("self: " + self.ToString());
			}
			return null;
		}
		
	}
}
