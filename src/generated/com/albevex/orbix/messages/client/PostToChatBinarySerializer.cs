/*
 * Writes and reads PostToChat as a short actionCode followed by text through the
 * BinarySerializeUtils UTF helpers, behind a header carrying 103 and the payload length;
 * deserializeCommand must read the fields in that same order.
 */
using generated.com.albevex.orbix.messages.client;
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;
using System;

namespace generated.com.albevex.orbix.messages.client
{
	public class PostToChatBinarySerializer : ICommandSerializer, ISerializer
	{
		private Logger logger;

		private BinarySerializer serializer;

		public PostToChatBinarySerializer(Logger logger, BinarySerializer serializer)
		{
			this.logger = logger;
			this.serializer = serializer;
		}

		public void serializeCommand(object objSelf, ChannelBuffer stream)
		{
			PostToChat postToChat = (PostToChat)objSelf;
			int num = stream.writerIndex();
			// Leaves a 7-byte gap for the header so the variable-length text can be measured
			// first.
			stream.ensureWritableBytes(7);
			stream.writerIndex(num + 7);
			stream.writeShort(postToChat.actionCode);
			BinarySerializeUtils.writeUTF(stream, postToChat.text);
			// Length is everything after the gap: 2 bytes of actionCode plus however many bytes
			// writeUTF produced.
			int num2 = stream.writerIndex() - num - 7;
			stream.markWriterIndex();
			stream.writerIndex(num);
			BinaryCommandHeaderUtils.writeHeader(stream, (short)103, num2);
			stream.resetWriterIndex();
		}

		public object deserializeCommand(ChannelBuffer stream, short commandId, int length)
		{
			PostToChat postToChat = new PostToChat();
			stream.markReaderIndex();
			try
			{
				postToChat.actionCode = stream.readShort();
				postToChat.text = BinarySerializeUtils.readUTF(stream);
				return postToChat;
			}
			catch (Exception e)
			{
				logger.error("in deserialization: " + e, e);
				logger.error("self: " + postToChat);
			}
			return null;
		}
	}
}
