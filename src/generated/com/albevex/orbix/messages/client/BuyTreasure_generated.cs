/*
 * Defines a client command holding one byte, treasureTypeId, plus its binary serializer.
 * Serialization reserves 7 header bytes and writes the byte. It then rewinds to headerStart to
 * write the constant 12 and the payload length into the header, and moves back to the payload end.
 * Deserialization reads the single byte into a new command.
 */
using System;
using System.Runtime;
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;
namespace generated.com.albevex.orbix.messages.client{
	public class BuyTreasure :  BasicCommand{
		
		public byte treasureTypeId;
		
		public BuyTreasure()
		{
		}

		public byte getTreasureTypeId(){
		    return treasureTypeId;
		}

		public void setTreasureTypeId(byte treasureTypeId){
		    this.treasureTypeId = treasureTypeId;
		}

		public override string ToString(){
		    return "{\"COMMAND\": \"BuyTreasure\", \"treasureTypeId\": " + treasureTypeId + "}";
		}

	}

	public class BuyTreasureBinarySerializer : ICommandSerializer {

		private Logger logger;

		private BinarySerializer serializer;

		public BuyTreasureBinarySerializer(Logger logger, BinarySerializer serializer)
		{
			this.logger = logger;
			this.serializer = serializer;
		}

		public void serializeCommand(object objSelf, ChannelBuffer stream)
		{
		    BuyTreasure selfCasted = (BuyTreasure)objSelf;
			int headerStart = stream.writerIndex();
			
			stream.ensureWritableBytes(7);
			// Skipping the header first lets the payload length be measured from the writer index
			// once the payload is written.
			stream.writerIndex(headerStart + 7);

			stream.writeByte(selfCasted.treasureTypeId);

			// One byte written gives length 1, because headerStart and the 7 reserved bytes are
			// subtracted.
			int length = stream.writerIndex() - headerStart - 7;
			// The mark keeps the payload end, so resetWriterIndex can restore it after the header
			// is filled in.
			stream.markWriterIndex();
			stream.writerIndex(headerStart);
			BinaryCommandHeaderUtils.writeHeader (stream, 12, length);
			stream.resetWriterIndex();
			
		}

		public object deserializeCommand(ChannelBuffer stream, short commandId, int length)
		{
		BuyTreasure self = new BuyTreasure();
			stream.markReaderIndex();
		    try
		    {
		    self.treasureTypeId = stream.readByte();
		    return self;
		    }
		    catch (Exception e)
		    {
                // Read failures are logged with the partial command, and null is returned instead
                // of rethrowing.
                logger.error("in deserialization: " + e.ToString(), e);
                logger.error("self: " + self);
		    }
		    return null;
		}
	}
}
