/*
 * Handles the field-less UpgradeIslands command: serializing writes only a header carrying 131 and
 * length 0, and deserializing reads no bytes from the buffer.
 */
using generated.com.albevex.orbix.messages.client;
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;
using System;

namespace generated.com.albevex.orbix.messages.client
{
	public class UpgradeIslandsBinarySerializer : ICommandSerializer, ISerializer
	{
		/// <summary>
		/// One shared instance returned by every deserializeCommand call, so callers must not rely
		/// on getting a fresh object.
		/// </summary>
		private UpgradeIslands self = new UpgradeIslands();

		private Logger logger;

		private BinarySerializer serializer;

		public UpgradeIslandsBinarySerializer(Logger logger, BinarySerializer serializer)
		{
			this.logger = logger;
			this.serializer = serializer;
		}

		public void serializeCommand(object objSelf, ChannelBuffer stream)
		{
			UpgradeIslands upgradeIslands = (UpgradeIslands)objSelf;
			BinaryCommandHeaderUtils.writeHeader(stream, (short)131, 0);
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
