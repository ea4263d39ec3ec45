/*
 * Writes and reads a PromoteInRankResponse as a binary command with id 17106. serializeCommand
 * reserves 7 bytes for the header and writes serviceResult, socialId, profileId and rank. It then
 * jumps back to write the header with the body length and restores the writer index to the end.
 * deserializeCommand reads the four fields in the same order and sizes. If any read throws, it
 * logs the error and returns null.
 */
using System;
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;

namespace generated.com.albevex.clanserver.messages.response
{
	public class PromoteInRankResponseBinarySerializer : ICommandSerializer
	{
		private Logger logger;
		private BinarySerializer serializer;
	
		public PromoteInRankResponseBinarySerializer (Logger logger, BinarySerializer serializer)
		{
			this.logger = logger;
			this.serializer = serializer;
		}
	
		public void serializeCommand (object objSelf, ChannelBuffer stream)
		{
			PromoteInRankResponse self = (PromoteInRankResponse)objSelf;
			int lengthIndex = stream.writerIndex();
			stream.ensureWritableBytes(7);
			stream.writerIndex(lengthIndex + 7);
			stream.writeShort(self.serviceResult);
			stream.writeShort(self.socialId);
			stream.writeInt(self.profileId);
			stream.writeShort(self.rank);
	
			// The body length is the same for every PromoteInRankResponse: 2 + 2 + 4 + 2 = 10
			// bytes.
			int length = stream.writerIndex() - lengthIndex - 7;
			stream.markWriterIndex();
			stream.writerIndex(lengthIndex);
			BinaryCommandHeaderUtils.writeHeader(stream, 17106, length);
			stream.resetWriterIndex();
		}
	
		public object deserializeCommand(ChannelBuffer stream, short commandId, int length)
		{
			PromoteInRankResponse self = new PromoteInRankResponse();
			stream.markReaderIndex();
			try
			{
	            // The reads must match the write order and widths exactly, because there are no
	            // field tags to realign on.
	            short serviceResult = stream.readShort();
	            self.serviceResult = serviceResult;
	            short socialId = stream.readShort();
	            self.socialId = socialId;
	            int profileId = stream.readInt();
	            self.profileId = profileId;
	            short rank = stream.readShort();
	            self.rank = rank;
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
