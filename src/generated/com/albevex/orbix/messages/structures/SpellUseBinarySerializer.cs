/*
 * Moves a SpellUse through a ChannelBuffer as a fixed 17-byte record: 1-byte typeId, 4-byte level,
 * 4-byte x, 4-byte y, 4-byte frame. Reading must follow the same order as writing. On any read
 * exception it logs the error plus the fields read so far and returns null; writing has no catch.
 */
namespace generated.com.albevex.orbix.messages.structures
{
	using System;
	using Albevex.Common;
	using Albevex.Ported.Netty;
	using Albevex.Serialization;


	public class SpellUseBinarySerializer : IStructureSerializer
	{
		private Logger logger;
		private BinarySerializer serializer;

		public SpellUseBinarySerializer(Logger logger, BinarySerializer serializer)
		{
			this.logger = logger;
			this.serializer = serializer;
		}

		public void serializeStructure(object objSelf, ChannelBuffer stream)
		{
			SpellUse self = (SpellUse) objSelf;
			//fields 
			stream.writeByte(self.typeId);
			stream.writeInt(self.level);
			stream.writeFloat(self.x);
			stream.writeFloat(self.y);
			stream.writeInt(self.frame);
		}

		/// <summary>
		/// Fields not reached before a failure keep their defaults, and the second log line shows
		/// them that way.
		/// </summary>
		public object deserializeStructure(ChannelBuffer stream)
		{
			SpellUse self = new SpellUse();
			try
			{
				//fields
				self.typeId = stream.readByte();
				self.level = stream.readInt();
				self.x = stream.readFloat();
				self.y = stream.readFloat();
				self.frame = stream.readInt();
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
			return (SpellUse) deserializeStructure(stream);
		}
	}
}
