/*
 * Handles the field-less RemoveTombstones command: serialization writes just a header carrying 33
 * and length 0, and deserialization reads no bytes.
 */
using generated.com.albevex.orbix.messages.client;
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;
using System;

namespace generated.com.albevex.orbix.messages.client
{
	public class RemoveTombstonesBinarySerializer : ICommandSerializer, ISerializer
	{
		/// <summary>
		/// Shared instance returned by every deserializeCommand call; since the command carries no
		/// fields, one object serves all callers.
		/// </summary>
		private RemoveTombstones self = new RemoveTombstones();

		private Logger logger;

		private BinarySerializer serializer;

		public RemoveTombstonesBinarySerializer(Logger logger, BinarySerializer serializer)
		{
			this.logger = logger;
			this.serializer = serializer;
		}

		public void serializeCommand(object objSelf, ChannelBuffer stream)
		{
			RemoveTombstones removeTombstones = (RemoveTombstones)objSelf;
			BinaryCommandHeaderUtils.writeHeader(stream, (short)33, 0);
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
