/*
 * Writes a Player as three four-byte ints, profileId, level and rating, 12 bytes in all, and reads
 * them back in the same order into a new Player. Read exceptions are caught, logged along with the
 * fields read so far, and turned into a null return; write exceptions are not caught.
 */
namespace generated.com.albevex.orbix.model
{
	using System;
	using Albevex.Common;
	using Albevex.Ported.Netty;
	using Albevex.Serialization;


	public class PlayerBinarySerializer : IStructureSerializer
	{
		private Logger logger;
		private BinarySerializer serializer;

		public PlayerBinarySerializer(Logger logger, BinarySerializer serializer)
		{
			this.logger = logger;
			this.serializer = serializer;
		}

		public void serializeStructure(object objSelf, ChannelBuffer stream)
		{
			Player self = (Player) objSelf;
			//fields 
			stream.writeInt(self.profileId);
			stream.writeInt(self.level);
			stream.writeInt(self.rating);
		}

		public object deserializeStructure(ChannelBuffer stream)
		{
			Player self = new Player();
			try
			{
				//fields
				self.profileId = stream.readInt();
				self.level = stream.readInt();
				self.rating = stream.readInt();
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
			return (Player) deserializeStructure(stream);
		}
	}
}
