/*
 * Sends the request to move the clan award into a chest, which has no body. The serializer writes
 * just the header with command id 135 and length 0, and deserializing builds an empty command
 * without reading the stream.
 */
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;

namespace generated.com.albevex.orbix.messages.client
{
	/// <summary>
	/// Moves the clan award into a chest; no fields, command id 135. Answered by CollectChestResponse.
	/// </summary>
	public class ClanAwardToChest : BasicCommand
	{
		public override string ToString()
		{
			return "{\"COMMAND\": \"ClanAwardToChest\"}";
		}
	}

	public class ClanAwardToChestBinarySerializer : ICommandSerializer, ISerializer
	{
		private Logger logger;
		private BinarySerializer serializer;

		public ClanAwardToChestBinarySerializer(Logger logger, BinarySerializer serializer)
		{
			this.logger = logger;
			this.serializer = serializer;
		}

		public void serializeCommand(object objSelf, ChannelBuffer stream)
		{
			BinaryCommandHeaderUtils.writeHeader(stream, 135, 0);
		}

		public object deserializeCommand(ChannelBuffer stream, short commandId, int length)
		{
			// Nothing follows the header, so nothing is read.
			return new ClanAwardToChest();
		}
	}
}
