/*
 * Serializes PostToInbox as a header carrying 121 and the payload length, then actionCode (short),
 * toProfileId (int) and text (UTF); deserializeCommand reads the same three fields in the same
 * order.
 */
using generated.com.albevex.orbix.messages.client;
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;
using System;

namespace generated.com.albevex.orbix.messages.client
{
	public class PostToInboxBinarySerializer : ICommandSerializer, ISerializer
	{
		private Logger logger;

		private BinarySerializer serializer;

		public PostToInboxBinarySerializer(Logger logger, BinarySerializer serializer)
		{
			this.logger = logger;
			this.serializer = serializer;
		}

		public void serializeCommand(object objSelf, ChannelBuffer stream)
		{
			PostToInbox postToInbox = (PostToInbox)objSelf;
			int num = stream.writerIndex();
			// The 7-byte gap is reserved up front and filled with the header after the payload is
			// written.
			stream.ensureWritableBytes(7);
			stream.writerIndex(num + 7);
			stream.writeShort(postToInbox.actionCode);
			stream.writeInt(postToInbox.toProfileId);
			BinarySerializeUtils.writeUTF(stream, postToInbox.text);
			// Payload length counts only the fields: 2 + 4 bytes plus the bytes writeUTF emitted
			// for text.
			int num2 = stream.writerIndex() - num - 7;
			stream.markWriterIndex();
			stream.writerIndex(num);
			BinaryCommandHeaderUtils.writeHeader(stream, (short)121, num2);
			stream.resetWriterIndex();
		}

		public object deserializeCommand(ChannelBuffer stream, short commandId, int length)
		{
			PostToInbox postToInbox = new PostToInbox();
			stream.markReaderIndex();
			try
			{
				postToInbox.actionCode = stream.readShort();
				postToInbox.toProfileId = stream.readInt();
				postToInbox.text = BinarySerializeUtils.readUTF(stream);
				return postToInbox;
			}
			catch (Exception e)
			{
				// On a read error the exception and the partial command are logged and null is
				// returned.
				logger.error("in deserialization: " + e, e);
				logger.error("self: " + postToInbox);
			}
			return null;
		}
	}
}
