/*
 * Generic structure serializer whose out type parameters make it covariant: TO is the raw
 * deserialized form and T the converted one.
 */
using Albevex.Ported.Netty;

namespace Albevex.Serialization
{
	public interface IStructureSerializer<out T, out TO> : ISerializer
	{
		void serializeStructure(object objSelf, ChannelBuffer stream);

		TO deserializeStructure(ChannelBuffer stream);

		T deserializeStructureAndConvert(ChannelBuffer stream);

		T convert(object source, object targetCurrentValue);
	}
}
