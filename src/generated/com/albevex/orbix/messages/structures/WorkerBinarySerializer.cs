/*
 * Writes a Worker as 6 bytes, layer and sectorId at one byte each and finishTime at four, and
 * reads them back in that order. A read exception is logged along with the partial worker and
 * turns into a null result. Write exceptions propagate, and deserializeStructureAndConvert passes
 * a null through unchanged.
 */
namespace generated.com.albevex.orbix.messages.structures
{
	using System;
	using Albevex.Common;
	using Albevex.Ported.Netty;
	using Albevex.Serialization;


	public class WorkerBinarySerializer : IStructureSerializer
	{
		private Logger logger;
		private BinarySerializer serializer;

		public WorkerBinarySerializer(Logger logger, BinarySerializer serializer)
		{
			this.logger = logger;
			this.serializer = serializer;
		}

		public void serializeStructure(object objSelf, ChannelBuffer stream)
		{
			Worker self = (Worker) objSelf;
			//fields 
			stream.writeByte(self.layer);
			stream.writeByte(self.sectorId);
			stream.writeInt(self.finishTime);
		}

		public object deserializeStructure(ChannelBuffer stream)
		{
			Worker self = new Worker();
			try
			{
				//fields
				self.layer = stream.readByte();
				self.sectorId = stream.readByte();
				self.finishTime = stream.readInt();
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
			return (Worker) deserializeStructure(stream);
		}
	}
}
