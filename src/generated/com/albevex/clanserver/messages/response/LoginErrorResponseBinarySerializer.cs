/*
 * Writes and reads a LoginErrorResponse as a binary command whose body is a single short service
 * result. serializeCommand skips 7 bytes for the header, writes the body, then returns to write
 * the header with id 17003 and body length 2. It then restores the writer index to the end of the
 * body. deserializeCommand reads the short back, and if the read throws it logs the error and
 * returns null.
 */
using System;
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;

namespace generated.com.albevex.clanserver.messages.response
{
	public class LoginErrorResponseBinarySerializer : ICommandSerializer
	{
		private Logger logger;
		private BinarySerializer serializer;
	
		public LoginErrorResponseBinarySerializer (Logger logger, BinarySerializer serializer)
		{
			this.logger = logger;
			this.serializer = serializer;
		}
	
		public void serializeCommand (object objSelf, ChannelBuffer stream)
		{
			LoginErrorResponse self = (LoginErrorResponse)objSelf;
			int lengthIndex = stream.writerIndex();
			stream.ensureWritableBytes(7);
			stream.writerIndex(lengthIndex + 7);
			stream.writeShort(self.serviceResult);
	
			int length = stream.writerIndex() - lengthIndex - 7;
			// Marking before the move back is what lets resetWriterIndex return past the body once
			// the header is in place.
			stream.markWriterIndex();
			stream.writerIndex(lengthIndex);
			BinaryCommandHeaderUtils.writeHeader(stream, 17003, length);
			stream.resetWriterIndex();
		}
	
		public object deserializeCommand(ChannelBuffer stream, short commandId, int length)
		{
			LoginErrorResponse self = new LoginErrorResponse();
			stream.markReaderIndex();
			try
			{
	            short serviceResult = stream.readShort();
	            self.serviceResult = serviceResult;
	            return self;
			}
			catch (Exception e)
			{
				logger.error("in deserialization: " + e.ToString(), e);
				logger.error("self: " + self);
			}
			return null;
		}
	}

}
