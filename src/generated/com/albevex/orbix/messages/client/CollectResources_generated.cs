/*
 * Defines a client command with byte fields layer and sectorId and the serializer that frames
 * them. Writing reserves a 7-byte header and appends layer, then sectorId. It then moves back to
 * headerStart to write the constant 9 and the payload length, and resets to the payload end.
 * Reading creates a new command and fills both bytes in the same order.
 */
using System;
using System.Runtime;
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;
namespace generated.com.albevex.orbix.messages.client{
	public class CollectResources :  BasicCommand{
		
		public byte layer;
		public byte sectorId;
		
		public CollectResources()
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
		    return "{\"COMMAND\": \"CollectResources\", \"layer\": " + BinarySerializeUtils.toString(layer) + ", \"sectorId\": " + sectorId + "}";
		}

	}

	public class CollectResourcesBinarySerializer : ICommandSerializer {

		private Logger logger;

		private BinarySerializer serializer;

		public CollectResourcesBinarySerializer(Logger logger, BinarySerializer serializer)
		{
			this.logger = logger;
			this.serializer = serializer;
		}

		public void serializeCommand(object objSelf, ChannelBuffer stream)
		{
		    CollectResources selfCasted = (CollectResources)objSelf;
			int headerStart = stream.writerIndex();
			
			stream.ensureWritableBytes(7);
			// The writer skips the header slot here, and that slot is filled only after the
			// payload size is known.
			stream.writerIndex(headerStart + 7);

			stream.writeByte(selfCasted.layer);
			// sectorId must stay second to line up with the second readByte in deserializeCommand.
			stream.writeByte(selfCasted.sectorId);

			// Two bytes give length 2; the header is not counted.
			int length = stream.writerIndex() - headerStart - 7;
			// Without this mark and the reset below, the writer would stay just after the header
			// and the next record would overwrite this payload.
			stream.markWriterIndex();
			stream.writerIndex(headerStart);
			BinaryCommandHeaderUtils.writeHeader (stream, 9, length);
			stream.resetWriterIndex();
			
		}

		public object deserializeCommand(ChannelBuffer stream, short commandId, int length)
		{
		CollectResources self = new CollectResources();
			stream.markReaderIndex();
		    try
		    {
		    self.layer = stream.readByte();
		    self.sectorId = stream.readByte();
		    return self;
		    }
		    catch (Exception e)
		    {
                // A read failure is logged with the partially built command, and null is returned
                // to the caller.
                logger.error("in deserialization: " + e.ToString(), e);
                logger.error("self: " + self);
		    }
		    return null;
		}
	}
}
