/*
 * Non-generic structure serializer that returns object for both the raw and the converted
 * deserialization paths.
 */
using Albevex.Ported.Netty;

namespace Albevex.Serialization
{
	public interface IStructureSerializer : ISerializer
	{
		void serializeStructure(object objSelf, ChannelBuffer stream);

		object deserializeStructure(ChannelBuffer stream);

		object deserializeStructureAndConvert(ChannelBuffer stream);
	}
}
