/*
 * Defines a client command with two byte fields, layer and sectorId, and its binary serializer.
 * The serializer leaves a 7-byte gap for the header and writes both bytes. It then rewinds to
 * write the constant 26 and the payload length into that gap, and restores the end position. The
 * deserializer reads the two bytes, in the same order, into a new command.
 */
using System;
using System.Runtime;
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;
namespace generated.com.albevex.orbix.messages.client{
	public class CancelRemoveObstacle :  BasicCommand{
		
		public byte layer;
		public byte sectorId;
		
		public CancelRemoveObstacle()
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
		    return "{\"COMMAND\": \"CancelRemoveObstacle\", \"layer\": " + BinarySerializeUtils.toString(layer) + ", \"sectorId\": " + sectorId + "}";
		}

	}

	public class CancelRemoveObstacleBinarySerializer : ICommandSerializer {

		private Logger logger;

		private BinarySerializer serializer;

		public CancelRemoveObstacleBinarySerializer(Logger logger, BinarySerializer serializer)
		{
			this.logger = logger;
			this.serializer = serializer;
		}

		public void serializeCommand(object objSelf, ChannelBuffer stream)
		{
		    CancelRemoveObstacle selfCasted = (CancelRemoveObstacle)objSelf;
			int headerStart = stream.writerIndex();
			
			stream.ensureWritableBytes(7);
			stream.writerIndex(headerStart + 7);

			// The write order here must match the reads in deserializeCommand. Otherwise the two
			// fields come back swapped.
			stream.writeByte(selfCasted.layer);
			stream.writeByte(selfCasted.sectorId);

			// Two bytes of payload give length 2. The writer then sits at headerStart + 9.
			int length = stream.writerIndex() - headerStart - 7;
			// Marks the payload end, so the header can be written at headerStart and the index
			// returned here for whatever is written next.
			stream.markWriterIndex();
			stream.writerIndex(headerStart);
			BinaryCommandHeaderUtils.writeHeader (stream, 26, length);
			stream.resetWriterIndex();
			
		}

		public object deserializeCommand(ChannelBuffer stream, short commandId, int length)
		{
		CancelRemoveObstacle self = new CancelRemoveObstacle();
			stream.markReaderIndex();
		    try
		    {
		    self.layer = stream.readByte();
		    self.sectorId = stream.readByte();
		    return self;
		    }
		    catch (Exception e)
		    {
                // If reading fails, both the exception and the partially filled command are
                // logged, and null is returned.
                logger.error("in deserialization: " + e.ToString(), e);
                logger.error("self: " + self);
		    }
		    return null;
		}
	}
}
