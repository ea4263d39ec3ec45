/*
 * Writes a DailyItemsStructure as a fixed 36-byte record, the 8-byte updateTime followed by seven
 * 4-byte ints, and reads the fields back in exactly that order. Nothing marks field boundaries, so
 * reordering one side without the other shifts every later value. A read exception is logged with
 * the partly filled structure and returns null; write exceptions go to the caller.
 */
namespace generated.com.albevex.orbix.model
{
	using System;
	using Albevex.Common;
	using Albevex.Ported.Netty;
	using Albevex.Serialization;


	public class DailyItemsStructureBinarySerializer : IStructureSerializer
	{
		private Logger logger;
		private BinarySerializer serializer;

		public DailyItemsStructureBinarySerializer(Logger logger, BinarySerializer serializer)
		{
			this.logger = logger;
			this.serializer = serializer;
		}

		public void serializeStructure(object objSelf, ChannelBuffer stream)
		{
			DailyItemsStructure self = (DailyItemsStructure) objSelf;
			//fields 
			stream.writeLong(self.updateTime);
			stream.writeInt(self.updateTownhallLevel);
			stream.writeInt(self.resource);
			stream.writeInt(self.resourceBuyCount);
			stream.writeInt(self.commonCard);
			stream.writeInt(self.commonCardBuyCount);
			stream.writeInt(self.rareCard);
			stream.writeInt(self.rareCardBuyCount);
		}

		public object deserializeStructure(ChannelBuffer stream)
		{
			DailyItemsStructure self = new DailyItemsStructure();
			try
			{
				//fields
				self.updateTime = stream.readLong();
				self.updateTownhallLevel = stream.readInt();
				self.resource = stream.readInt();
				self.resourceBuyCount = stream.readInt();
				self.commonCard = stream.readInt();
				self.commonCardBuyCount = stream.readInt();
				self.rareCard = stream.readInt();
				self.rareCardBuyCount = stream.readInt();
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
			return (DailyItemsStructure) deserializeStructure(stream);
		}
	}
}
