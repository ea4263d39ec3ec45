/*
 * Declares command serialization into a buffer, and deserialization from a command id and a
 * length.
 */
using Albevex.Ported.Netty;

namespace Albevex.Serialization
{
	public interface ICommandSerializer : ISerializer
	{
		void serializeCommand(object objSelf, ChannelBuffer buffer);

		object deserializeCommand(ChannelBuffer stream, short commandId, int length);
	}
}
