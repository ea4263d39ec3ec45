/*
 * Writes and reads the Pong command, which has no body. Serializing writes only a header with id
 * 10017 and length 0, and deserializing reads nothing and hands back a single instance held by the
 * serializer.
 */
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;
using System;

namespace generated.com.albevex.orbix.messages.server
{
	public class PongBinarySerializer : ICommandSerializer, ISerializer
	{
		private Logger logger;
		private BinarySerializer serializer;
		/// <summary>
		/// Every deserializeCommand call returns this same object, so all decoded Pongs share one
		/// reference. The cast in serializeCommand still throws if it is given a different type.
		/// </summary>
		private Pong self = new Pong();

		public PongBinarySerializer(Logger logger, BinarySerializer serializer)
		{
			this.logger = logger;
			this.serializer = serializer;
		}

		public void serializeCommand(object objSelf, ChannelBuffer stream)
		{
			Pong self = (Pong)objSelf;

			BinaryCommandHeaderUtils.writeHeader(stream, 10017, 0);
		}

		public object deserializeCommand(ChannelBuffer stream, short commandId, int length)
		{
			try {
				return self;
			} catch (Exception e)
			{
				logger.error("in deserialization: " + e.ToString(), e);
				logger.error("self: " + self);
			}

			return null;
		}
	}
}
