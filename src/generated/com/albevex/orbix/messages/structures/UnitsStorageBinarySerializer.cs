/*
 * Serializes a UnitsStorage as layer and sectorId bytes, a two-byte element count, then one
 * four-byte int per trained unit, and reads the same layout back. A record with three units takes
 * 1+1+2+3*4 = 16 bytes. A successful read always leaves an array, so a null trainedUnits comes
 * back as an empty one.
 */
namespace generated.com.albevex.orbix.messages.structures
{
	using System;
	using Albevex.Common;
	using Albevex.Ported.Netty;
	using Albevex.Serialization;


	public class UnitsStorageBinarySerializer : IStructureSerializer
	{
		private Logger logger;
		private BinarySerializer serializer;

		public UnitsStorageBinarySerializer(Logger logger, BinarySerializer serializer)
		{
			this.logger = logger;
			this.serializer = serializer;
		}

		public void serializeStructure(object objSelf, ChannelBuffer stream)
		{
			UnitsStorage self = (UnitsStorage) objSelf;
			//fields 
			stream.writeByte(self.layer);
			stream.writeByte(self.sectorId);
			int length = (self.trainedUnits != null ? self.trainedUnits.Length : 0);
			// The count goes out as its low 16 bits, which the reader takes as unsigned. For
			// example, 40000 is written as the short -25536 and read back as 40000.
			stream.writeShort(unchecked((short)(length&0xffff)));
			if(length > 0)
			{
				for (int i = 0; i < length; i++)
				{
					int serializable = self.trainedUnits[i];
					stream.writeInt(serializable);
				}
			}
		}

		public object deserializeStructure(ChannelBuffer stream)
		{
			UnitsStorage self = new UnitsStorage();
			try
			{
				//fields
				self.layer = stream.readByte();
				self.sectorId = stream.readByte();
				int length = stream.readUnsignedShort();
				int[] targetArray = new int[length];
				for (int i = 0; i < length; i++)
				{
					targetArray[i] = stream.readInt();
				}
				self.trainedUnits = targetArray;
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
			return (UnitsStorage) deserializeStructure(stream);
		}
	}
}
