using System;
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;

namespace generated.com.albevex.clanserver.messages.response
{
	/// <summary>
	/// Codec for the rating update reply, command id 17111, with a 2-byte body.
	/// </summary>
	public class UpdateRatingResponseBinarySerializer : ICommandSerializer
	{
		private Logger logger;
		private BinarySerializer serializer;
	
		public UpdateRatingResponseBinarySerializer (Logger logger, BinarySerializer serializer)
		{
			this.logger = logger;
			this.serializer = serializer;
		}
	
		public void serializeCommand (object objSelf, ChannelBuffer stream)
		{
			UpdateRatingResponse self = (UpdateRatingResponse)objSelf;
			int lengthIndex = stream.writerIndex();
			stream.ensureWritableBytes(7);
			// Leaves room for the 7-byte header, which is written afterwards once the length is
			// known.
			stream.writerIndex(lengthIndex + 7);
			stream.writeShort(self.serviceResult);
	
			int length = stream.writerIndex() - lengthIndex - 7;
			stream.markWriterIndex();
			stream.writerIndex(lengthIndex);
			// Goes back to the header slot, then resets the writer to the end of the body.
			BinaryCommandHeaderUtils.writeHeader(stream, 17111, length);
			stream.resetWriterIndex();
		}
	
		public object deserializeCommand(ChannelBuffer stream, short commandId, int length)
		{
			UpdateRatingResponse self = new UpdateRatingResponse();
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
			// Read failures are logged and produce null.
			return null;
		}
	}

}
