/*
 * Defines a client command with two bytes, layer and sectorId, and the serializer that frames it
 * for the wire. Serialization reserves a 7-byte header and writes layer, then sectorId. It steps
 * back to fill the header with the constant 8 and the payload length, and resets to the end.
 * Deserialization rebuilds the command by reading the bytes in that same order.
 */
using System;
using System.Runtime;
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;
namespace generated.com.albevex.orbix.messages.client{
	public class CancelUpgradeBuilding :  BasicCommand{
		
		public byte layer;
		public byte sectorId;
		
		public CancelUpgradeBuilding()
		{
		}

		public byte getLayer(){
		    return layer;
		}

		public void setLayer(byte layer){
		    this.layer = layer;
		}

		public byte getSectorId(){
		    return sectorId;
		}

		public void setSectorId(byte sectorId){
		    this.sectorId = sectorId;
		}

		public override string ToString(){
		    return "{\"COMMAND\": \"CancelUpgradeBuilding\", \"layer\": " + BinarySerializeUtils.toString(layer) + ", \"sectorId\": " + sectorId + "}";
		}

	}

	public class CancelUpgradeBuildingBinarySerializer : ICommandSerializer {

		private Logger logger;

		private BinarySerializer serializer;

		public CancelUpgradeBuildingBinarySerializer(Logger logger, BinarySerializer serializer)
		{
			this.logger = logger;
			this.serializer = serializer;
		}

		public void serializeCommand(object objSelf, ChannelBuffer stream)
		{
		    CancelUpgradeBuilding selfCasted = (CancelUpgradeBuilding)objSelf;
			int headerStart = stream.writerIndex();
			
			stream.ensureWritableBytes(7);
			// Moving the writer past the reserved header means the payload is written first, and
			// its size can be measured afterwards.
			stream.writerIndex(headerStart + 7);

			stream.writeByte(selfCasted.layer);
			stream.writeByte(selfCasted.sectorId);

			// Here the length is 2: the writer moved from headerStart + 7 to headerStart + 9.
			int length = stream.writerIndex() - headerStart - 7;
			// Saves the end of the record, so the header write at headerStart does not lose where
			// the next record must begin.
			stream.markWriterIndex();
			stream.writerIndex(headerStart);
			BinaryCommandHeaderUtils.writeHeader (stream, 8, length);
			stream.resetWriterIndex();
			
		}

		public object deserializeCommand(ChannelBuffer stream, short commandId, int length)
		{
		CancelUpgradeBuilding self = new CancelUpgradeBuilding();
			stream.markReaderIndex();
		    try
		    {
		    self.layer = stream.readByte();
		    self.sectorId = stream.readByte();
		    return self;
		    }
		    catch (Exception e)
		    {
                // A failure while reading is logged along with the partial command, and the caller
                // receives null.
                logger.error("in deserialization: " + e.ToString(), e);
                logger.error("self: " + self);
		    }
		    return null;
		}
	}
}
