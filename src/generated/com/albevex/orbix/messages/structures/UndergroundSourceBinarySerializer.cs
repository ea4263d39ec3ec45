/*
 * Writes an UndergroundSource as 6 bytes, sectorIndex and type at one byte each then timeLeft at
 * four, and reads them back in that order into a new object. Any exception while reading is logged
 * together with the partial object, and the method returns null. serializeStructure has no catch,
 * so its exceptions reach the caller.
 */
namespace generated.com.albevex.orbix.messages.structures
{
	using System;
	using Albevex.Common;
	using Albevex.Ported.Netty;
	using Albevex.Serialization;


	public class UndergroundSourceBinarySerializer : IStructureSerializer
	{
		private Logger logger;
		private BinarySerializer serializer;

		public UndergroundSourceBinarySerializer(Logger logger, BinarySerializer serializer)
		{
			this.logger = logger;
			this.serializer = serializer;
		}

		public void serializeStructure(object objSelf, ChannelBuffer stream)
		{
			UndergroundSource self = (UndergroundSource) objSelf;
			//fields 
			stream.writeByte(self.sectorIndex);
			stream.writeByte(self.type);
			stream.writeInt(self.timeLeft);
		}

		public object deserializeStructure(ChannelBuffer stream)
		{
			UndergroundSource self = new UndergroundSource();
			try
			{
				//fields
				self.sectorIndex = stream.readByte();
				self.type = stream.readByte();
				self.timeLeft = stream.readInt();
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
			return (UndergroundSource) deserializeStructure(stream);
		}
	}
}
