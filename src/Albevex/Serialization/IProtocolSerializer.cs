/*
 * Reads a long header from a ChannelBuffer or a Stream, checks command types, finds per-type
 * command serializers and writes commands.
 */
using System;
using System.IO;
using Albevex.Ported.Netty;

namespace Albevex.Serialization
{
	public interface IProtocolSerializer
	{
		long deserializeHeader(ChannelBuffer stream);

		long deserializeHeader(Stream stream);

		bool canSerializeCommand(Type objType);

		ICommandSerializer getSerializerFor<T>(Type objType);

		void serializeCommand(ICommandSerializer serializer, object objSelf, ChannelBuffer buffer);
	}
}
