/*
 * Stores a LevelToLobbyDelayStructure as 8 bytes, level then delay as four-byte ints, and reads
 * them back in that order. On a read exception it logs the error and the partly read object and
 * returns null, which deserializeStructureAndConvert passes on unchanged. serializeStructure has
 * no catch.
 */
namespace generated.com.albevex.orbix.model
{
	using System;
	using Albevex.Common;
	using Albevex.Ported.Netty;
	using Albevex.Serialization;


	public class LevelToLobbyDelayStructureBinarySerializer : IStructureSerializer
	{
		private Logger logger;
		private BinarySerializer serializer;

		public LevelToLobbyDelayStructureBinarySerializer(Logger logger, BinarySerializer serializer)
		{
			this.logger = logger;
			this.serializer = serializer;
		}

		public void serializeStructure(object objSelf, ChannelBuffer stream)
		{
			// The cast throws if objSelf is some other type.
			LevelToLobbyDelayStructure self = (LevelToLobbyDelayStructure) objSelf;
			//fields 
			stream.writeInt(self.level);
			stream.writeInt(self.delay);
		}

		public object deserializeStructure(ChannelBuffer stream)
		{
			LevelToLobbyDelayStructure self = new LevelToLobbyDelayStructure();
			try
			{
				//fields
				self.level = stream.readInt();
				self.delay = stream.readInt();
				return self;
			}
			catch (Exception e)
			{
				logger.error("in deserialization: " + e.ToString(), e);
				logger.error("self: " + self);
			}
			return null;
		}

		public object deserializeStructureAndConvert(ChannelBuffer stream)
		{
			return (LevelToLobbyDelayStructure) deserializeStructure(stream);
		}
	}
}
