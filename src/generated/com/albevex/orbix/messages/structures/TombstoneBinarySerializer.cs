/*
 * Serializes a Tombstone as a 9-byte record, 1 byte for typeID then 4 bytes each for x and y, and
 * reads it back in the same order. Read failures are caught, logged with the partial object and
 * turned into a null result; write failures propagate.
 */
namespace generated.com.albevex.orbix.messages.structures
{
	using System;
	using Albevex.Common;
	using Albevex.Ported.Netty;
	using Albevex.Serialization;


	public class TombstoneBinarySerializer : IStructureSerializer
	{
		private Logger logger;
		private BinarySerializer serializer;

		public TombstoneBinarySerializer(Logger logger, BinarySerializer serializer)
		{
			this.logger = logger;
			this.serializer = serializer;
		}

		public void serializeStructure(object objSelf, ChannelBuffer stream)
		{
			Tombstone self = (Tombstone) objSelf;
			//fields 
			stream.writeByte(self.typeID);
			stream.writeFloat(self.x);
			stream.writeFloat(self.y);
		}

		public object deserializeStructure(ChannelBuffer stream)
		{
			Tombstone self = new Tombstone();
			try
			{
				//fields
				self.typeID = stream.readByte();
				self.x = stream.readFloat();
				self.y = stream.readFloat();
				return self;
			}
			catch (Exception e)
			{
				logger.error("in deserialization: " + e.ToString(), e);
				logger.error("self: " + self);
			}
			return null;
		}

		/// <summary>
		/// Returns null whenever deserializeStructure does, since the cast does not reject null.
		/// </summary>
		public object deserializeStructureAndConvert(ChannelBuffer stream)
		{
			return (Tombstone) deserializeStructure(stream);
		}
	}
}
