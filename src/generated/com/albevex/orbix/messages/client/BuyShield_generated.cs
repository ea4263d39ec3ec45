/*
 * Defines a client command carrying one byte, type, and the serializer that writes and reads it.
 * The writer skips a 7-byte header, writes the byte, then returns to the header position. There it
 * writes the constant 109 and the payload length, then restores the end position. The reader fills
 * a new command from one byte.
 */
using System;
using System.Runtime;
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;
namespace generated.com.albevex.orbix.messages.client{
	public class BuyShield :  BasicCommand{
		
		public byte type;
		
		public BuyShield()
		{
		}

		public byte getType(){
		    return type;
		}

		public void setType(byte type){
		    this.type = type;
		}

		public override string ToString(){
		    return "{\"COMMAND\": \"BuyShield\", \"type\": " + type + "}";
		}

	}

	public class BuyShieldBinarySerializer : ICommandSerializer {

		private Logger logger;

		private BinarySerializer serializer;

		public BuyShieldBinarySerializer(Logger logger, BinarySerializer serializer)
		{
			this.logger = logger;
			this.serializer = serializer;
		}

		public void serializeCommand(object objSelf, ChannelBuffer stream)
		{
		    BuyShield selfCasted = (BuyShield)objSelf;
			int headerStart = stream.writerIndex();
			
			stream.ensureWritableBytes(7);
			stream.writerIndex(headerStart + 7);

			// This is the only payload byte, so the header will record a length of 1.
			stream.writeByte(selfCasted.type);

			int length = stream.writerIndex() - headerStart - 7;
			// Saves where the payload ended before the index is moved back to headerStart. Without
			// the reset, the next record would overwrite this one.
			stream.markWriterIndex();
			stream.writerIndex(headerStart);
			BinaryCommandHeaderUtils.writeHeader (stream, 109, length);
			stream.resetWriterIndex();
			
		}

		public object deserializeCommand(ChannelBuffer stream, short commandId, int length)
		{
		BuyShield self = new BuyShield();
			stream.markReaderIndex();
		    try
		    {
		    self.type = stream.readByte();
		    return self;
		    }
		    catch (Exception e)
		    {
                // On a read error, the exception and the partly set command are logged, and the
                // method returns null.
                logger.error("in deserialization: " + e.ToString(), e);
                logger.error("self: " + self);
		    }
		    return null;
		}
	}
}
