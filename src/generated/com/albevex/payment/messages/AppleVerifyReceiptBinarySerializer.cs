/*
 * Converts AppleVerifyReceipt to and from the binary stream as command 300. serializeCommand
 * reserves 7 bytes for the header, writes the body, then returns to fill the header with the id
 * and body length. deserializeCommand starts at the first body field, so the header must already
 * have been read before it is called, and it reads the fields in the order they were written.
 */
using System;
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;

namespace generated.com.albevex.payment.messages
{
	public class AppleVerifyReceiptBinarySerializer : ICommandSerializer {

		private Logger logger;
		private BinarySerializer serializer;

		public AppleVerifyReceiptBinarySerializer(Logger logger, BinarySerializer serializer) {
			this.logger = logger;
			this.serializer = serializer;
		}

		/*
			Command: AppleVerifyReceipt (id=300)
			Package: generated.com.albevex.payment.messages
		*/
		public void serializeCommand(object objSelf, ChannelBuffer stream) {
			AppleVerifyReceipt self = (AppleVerifyReceipt)objSelf;

			// The start offset is kept so the header can be filled in once the body length is
			// known.
			int _commandStartOffset = stream.writerIndex();
			stream.ensureWritableBytes(7);
			// Skips past the 7 reserved bytes so the body lands after them; they stay unwritten
			// until the header is filled in.
			stream.writerIndex(_commandStartOffset + 7);

			// serialize parameter 'receiptData'
			int _arrayLen351 = self.receiptData != null ? self.receiptData.Length : 0;
			// A 16-bit prefix, read back unsigned, so it carries lengths 0–65535; a 1000-byte
			// receipt gets prefix 1000 followed by 1000 single bytes.
			stream.writeShort((short)(_arrayLen351 & 0xFFFF));
			if (_arrayLen351 > 0) {
				for(int _i352 = 0; _i352 < _arrayLen351; _i352++) {
					byte receiptData_item = self.receiptData[_i352];
					stream.writeByte(receiptData_item);
				}
			}		
			// serialize parameter 'sessionKey'
			BinarySerializeUtils.writeUTF(stream, self.sessionKey);

			int _commandEndOffset = stream.writerIndex();
			// The body length leaves out the header: a 3-byte receipt gives 2 + 3 bytes plus the
			// encoded size of the session key.
			int _commandLength = _commandEndOffset - _commandStartOffset - 7;
			// Marks the end of the body, jumps back to write the header over the reserved bytes,
			// then resets to the mark so later writes append after this command.
			stream.markWriterIndex();
			stream.writerIndex(_commandStartOffset);
			BinaryCommandHeaderUtils.writeHeader(stream, 300, _commandLength);
			stream.resetWriterIndex();
		}
		public object deserializeCommand(ChannelBuffer stream, short commandId, int length) {
			AppleVerifyReceipt self = new AppleVerifyReceipt();			

			stream.markReaderIndex();
			try {
				// deserialize parameter 'receiptData'					
				int _array353 = stream.readUnsignedShort();
				byte[] receiptData = new byte[_array353];
				for(int _i354 = 0; _i354 < _array353; _i354++) {
					receiptData[_i354] = stream.readByte();
				}
				self.receiptData = receiptData;
				// deserialize parameter 'sessionKey'					
				self.sessionKey = BinarySerializeUtils.readUTF(stream);
				return self;
			}
			catch (System.Exception error) {
				// Any read failure is logged together with the partly filled command, and null is
				// returned instead of throwing, so callers must check for null.
				logger.error("in deserialization: " + error.ToString(), error);
				logger.error("self: " + self.ToString());
			}
			return null;
		}
		
	}
}
