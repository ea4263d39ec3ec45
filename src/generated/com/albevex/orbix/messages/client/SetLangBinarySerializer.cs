/*
 * Serializes SetLang as a header carrying 35 and the payload length, followed by lang as a short,
 * and reads that short back on deserialization.
 */
using generated.com.albevex.orbix.messages.client;
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;
using System;

namespace generated.com.albevex.orbix.messages.client
{
	public class SetLangBinarySerializer : ICommandSerializer, ISerializer
	{
		private Logger logger;

		private BinarySerializer serializer;

		public SetLangBinarySerializer(Logger logger, BinarySerializer serializer)
		{
			this.logger = logger;
			this.serializer = serializer;
		}

		public void serializeCommand(object objSelf, ChannelBuffer stream)
		{
			SetLang setLang = (SetLang)objSelf;
			int num = stream.writerIndex();
			// Skips 7 bytes for the header, which is written last once the payload size is known.
			stream.ensureWritableBytes(7);
			stream.writerIndex(num + 7);
			stream.writeShort(setLang.lang);
			// With one short the payload is 2 bytes: e.g. start 20, end 29, 29 - 20 - 7 = 2.
			int num2 = stream.writerIndex() - num - 7;
			stream.markWriterIndex();
			stream.writerIndex(num);
			BinaryCommandHeaderUtils.writeHeader(stream, (short)35, num2);
			stream.resetWriterIndex();
		}

		public object deserializeCommand(ChannelBuffer stream, short commandId, int length)
		{
			SetLang setLang = new SetLang();
			stream.markReaderIndex();
			try
			{
				short lang = stream.readShort();
				setLang.lang = lang;
				return setLang;
			}
			catch (Exception e)
			{
				logger.error("in deserialization: " + e, e);
				logger.error("self: " + setLang);
			}
			return null;
		}
	}
}
