/*
 * Converts PvpRequestBattlesToWatch, which has no body. serializeCommand writes only a header with
 * command id 1026 and size 0 at the current writer index, and deserializeCommand reads no bytes.
 */
using System;
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;

namespace generated.com.albevex.pvp.messages.handshake.client
{

	public class PvpRequestBattlesToWatchBinarySerializer : ICommandSerializer
	{
		private Logger logger;
		private BinarySerializer serializer;
		
		/// <summary>
		/// Every deserializeCommand call returns this single instance, so all callers receive the
		/// same object.
		/// </summary>
		private PvpRequestBattlesToWatch self = new PvpRequestBattlesToWatch();
		public PvpRequestBattlesToWatchBinarySerializer(Logger logger, BinarySerializer serializer)
		{
			this.logger = logger;
			this.serializer = serializer;
		}

		public void serializeCommand(Object objSelf, ChannelBuffer stream)
		{
			PvpRequestBattlesToWatch self = (PvpRequestBattlesToWatch)objSelf;
			BinaryCommandHeaderUtils.writeHeader(stream, 1026, 0);
		}

		public object deserializeCommand(ChannelBuffer stream, short commandId, int length)
		{
			try {
				return self;
			}
			catch(Exception e) {
				logger.error("in deserialization: " + e.ToString(), e);
				logger.error("self: " + self);
			}
			return null;
		}
	}
}
