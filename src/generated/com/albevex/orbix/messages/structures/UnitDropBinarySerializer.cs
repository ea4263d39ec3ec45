/*
 * Moves a UnitDrop through a ChannelBuffer as a fixed 17-byte record: 1-byte unitTypeId, 4-byte
 * level, 4-byte x, 4-byte y, 4-byte frame. Reads must follow the write order exactly. A read
 * exception is logged with the fields read so far, and null is returned; write exceptions are not
 * caught.
 */
namespace generated.com.albevex.orbix.messages.structures
{
	using System;
	using Albevex.Common;
	using Albevex.Ported.Netty;
	using Albevex.Serialization;


	public class UnitDropBinarySerializer : IStructureSerializer
	{
		private Logger logger;
		private BinarySerializer serializer;

		public UnitDropBinarySerializer(Logger logger, BinarySerializer serializer)
		{
			this.logger = logger;
			this.serializer = serializer;
		}

		public void serializeStructure(object objSelf, ChannelBuffer stream)
		{
			UnitDrop self = (UnitDrop) objSelf;
			//fields 
			stream.writeByte(self.unitTypeId);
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
			UnitDrop self = new UnitDrop();
			try
			{
				//fields
				self.unitTypeId = stream.readByte();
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
			return (UnitDrop) deserializeStructure(stream);
		}
	}
}
