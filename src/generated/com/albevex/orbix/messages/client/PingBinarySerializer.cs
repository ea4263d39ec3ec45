/*
 * Handles the field-less Ping command: serializing writes only a header carrying 16 and length 0,
 * and deserializing reads nothing from the buffer.
 */
using generated.com.albevex.orbix.messages.client;
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;
using System;

namespace generated.com.albevex.orbix.messages.client
{
	public class PingBinarySerializer : ICommandSerializer, ISerializer
	{
		/// <summary>
		/// Single instance handed back by every deserializeCommand call, so all callers share the
		/// same Ping object.
		/// </summary>
		private Ping self = new Ping();

		private Logger logger;

		private BinarySerializer serializer;

		public PingBinarySerializer(Logger logger, BinarySerializer serializer)
		{
			this.logger = logger;
			this.serializer = serializer;
		}

		public void serializeCommand(object objSelf, ChannelBuffer stream)
		{
			Ping ping = (Ping)objSelf;
			BinaryCommandHeaderUtils.writeHeader(stream, (short)16, 0);
		}

		public object deserializeCommand(ChannelBuffer stream, short commandId, int length)
		{
			try
			{
				return this.self;
			}
			catch (Exception e)
			{
				logger.error("in deserialization: " + e, e);
				logger.error("self: " + this.self);
			}
			return null;
		}
	}
}
