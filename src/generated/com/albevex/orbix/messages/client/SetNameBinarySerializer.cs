/*
 * Serializes SetName as a header carrying 11 and the payload length, followed by name written with
 * BinarySerializeUtils.writeUTF; deserialization reads it back with readUTF.
 */
using generated.com.albevex.orbix.messages.client;
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;
using System;

namespace generated.com.albevex.orbix.messages.client
{
	public class SetNameBinarySerializer : ICommandSerializer, ISerializer
	{
		private Logger logger;

		private BinarySerializer serializer;

		public SetNameBinarySerializer(Logger logger, BinarySerializer serializer)
		{
			this.logger = logger;
			this.serializer = serializer;
		}

		public void serializeCommand(object objSelf, ChannelBuffer stream)
		{
			SetName setName = (SetName)objSelf;
			int num = stream.writerIndex();
			// A 7-byte header gap is reserved first because the encoded name length is only known
			// after writing it.
			stream.ensureWritableBytes(7);
			stream.writerIndex(num + 7);
			BinarySerializeUtils.writeUTF(stream, setName.name);
			// The payload length is just the bytes writeUTF produced for name.
			int num2 = stream.writerIndex() - num - 7;
			stream.markWriterIndex();
			stream.writerIndex(num);
			BinaryCommandHeaderUtils.writeHeader(stream, (short)11, num2);
			stream.resetWriterIndex();
		}

		public object deserializeCommand(ChannelBuffer stream, short commandId, int length)
		{
			SetName setName = new SetName();
			stream.markReaderIndex();
			try
			{
				setName.name = BinarySerializeUtils.readUTF(stream);
				return setName;
			}
			catch (Exception e)
			{
				// Read failures are logged with the partial command and yield null.
				logger.error("in deserialization: " + e, e);
				logger.error("self: " + setName);
			}
			return null;
		}
	}
}
