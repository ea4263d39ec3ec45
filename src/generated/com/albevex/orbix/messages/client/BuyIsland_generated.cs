/*
 * Defines a client command carrying one byte, terrainId, and the serializer that frames it. The
 * serializer reserves a 7-byte header, writes the byte, and backfills the header with the constant
 * 23 and the payload length. The deserializer creates a new command and reads the byte back.
 */
using System;
using System.Runtime;
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;
namespace generated.com.albevex.orbix.messages.client{
	public class BuyIsland :  BasicCommand{
		
		public byte terrainId;
		
		public BuyIsland()
		{
		}

		public byte getTerrainId(){
		    return terrainId;
		}

		public void setTerrainId(byte terrainId){
		    this.terrainId = terrainId;
		}

		public override string ToString(){
		    return "{\"COMMAND\": \"BuyIsland\", \"terrainId\": " + terrainId + "}";
		}

	}

	public class BuyIslandBinarySerializer : ICommandSerializer {

		private Logger logger;

		private BinarySerializer serializer;

		public BuyIslandBinarySerializer(Logger logger, BinarySerializer serializer)
		{
			this.logger = logger;
			this.serializer = serializer;
		}

		public void serializeCommand(object objSelf, ChannelBuffer stream)
		{
		    BuyIsland selfCasted = (BuyIsland)objSelf;
			int headerStart = stream.writerIndex();
			
			// Room for the header is secured first. The writer then jumps past it, so the payload
			// can be written before its length is known.
			stream.ensureWritableBytes(7);
			stream.writerIndex(headerStart + 7);

			stream.writeByte(selfCasted.terrainId);

			// With one byte written, the length is 1, because the 7 header bytes are subtracted
			// out.
			int length = stream.writerIndex() - headerStart - 7;
			// The mark and reset pair lets the header go in behind the payload without losing the
			// end position.
			stream.markWriterIndex();
			stream.writerIndex(headerStart);
			BinaryCommandHeaderUtils.writeHeader (stream, 23, length);
			stream.resetWriterIndex();
			
		}

		public object deserializeCommand(ChannelBuffer stream, short commandId, int length)
		{
		BuyIsland self = new BuyIsland();
			stream.markReaderIndex();
		    try
		    {
		    self.terrainId = stream.readByte();
		    return self;
		    }
		    catch (Exception e)
		    {
                // Any read error is logged along with the partial command, and null is returned.
                logger.error("in deserialization: " + e.ToString(), e);
                logger.error("self: " + self);
		    }
		    return null;
		}
	}
}
