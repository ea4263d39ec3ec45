/*
 * Serializes SocialDisconnect as a header carrying 120 and the payload length, followed by
 * socialNetId as a short, and reads that short back on deserialization.
 */
using generated.com.albevex.orbix.messages.client;
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;
using System;

namespace generated.com.albevex.orbix.messages.client
{
	public class SocialDisconnectBinarySerializer : ICommandSerializer, ISerializer
	{
		private Logger logger;

		private BinarySerializer serializer;

		public SocialDisconnectBinarySerializer(Logger logger, BinarySerializer serializer)
		{
			this.logger = logger;
			this.serializer = serializer;
		}

		public void serializeCommand(object objSelf, ChannelBuffer stream)
		{
			SocialDisconnect socialDisconnect = (SocialDisconnect)objSelf;
			int num = stream.writerIndex();
			// Reserves 7 bytes for the header, which is written after the payload once its length
			// is known.
			stream.ensureWritableBytes(7);
			stream.writerIndex(num + 7);
			stream.writeShort(socialDisconnect.socialNetId);
			// Example: writer at 40 before, 49 after the short, so 49 - 40 - 7 = 2.
			int num2 = stream.writerIndex() - num - 7;
			stream.markWriterIndex();
			stream.writerIndex(num);
			BinaryCommandHeaderUtils.writeHeader(stream, (short)120, num2);
			stream.resetWriterIndex();
		}

		public object deserializeCommand(ChannelBuffer stream, short commandId, int length)
		{
			SocialDisconnect socialDisconnect = new SocialDisconnect();
			stream.markReaderIndex();
			try
			{
				short socialNetId = stream.readShort();
				socialDisconnect.socialNetId = socialNetId;
				return socialDisconnect;
			}
			catch (Exception e)
			{
				// A read failure is logged and null returned.
				logger.error("in deserialization: " + e, e);
				logger.error("self: " + socialDisconnect);
			}
			return null;
		}
	}
}
