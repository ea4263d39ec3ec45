/*
 * Handles the field-less StarsToChest command: serialization writes only a header carrying 134 and
 * length 0, and deserialization consumes no bytes.
 */
using generated.com.albevex.orbix.messages.client;
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;
using System;

namespace generated.com.albevex.orbix.messages.client
{
	public class StarsToChestBinarySerializer : ICommandSerializer, ISerializer
	{
		/// <summary>
		/// Returned from every deserializeCommand call, so all callers get this one shared object.
		/// </summary>
		private StarsToChest self = new StarsToChest();

		private Logger logger;

		private BinarySerializer serializer;

		public StarsToChestBinarySerializer(Logger logger, BinarySerializer serializer)
		{
			this.logger = logger;
			this.serializer = serializer;
		}

		public void serializeCommand(object objSelf, ChannelBuffer stream)
		{
			StarsToChest starsToChest = (StarsToChest)objSelf;
			BinaryCommandHeaderUtils.writeHeader(stream, (short)134, 0);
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
