/*
 * Defines a client command holding one int, together with its binary serializer. Serialization
 * skips a 7-byte header slot, writes chestId, then rewinds to fill the header with the constant
 * 133 and the payload length before restoring the writer position. Deserialization reads the int
 * back into a fresh command.
 */
using System;
using System.Runtime;
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;
namespace generated.com.albevex.orbix.messages.client{
	public class BuyChest :  BasicCommand{
		
		public int chestId;
		
		public BuyChest()
		{
		}

		public int getChestId(){
		    return chestId;
		}

		public void setChestId(int chestId){
		    this.chestId = chestId;
		}

		public override string ToString(){
		    return "{\"COMMAND\": \"BuyChest\", \"chestId\": " + chestId + "}";
		}

	}

	public class BuyChestBinarySerializer : ICommandSerializer {

		private Logger logger;

		private BinarySerializer serializer;

		public BuyChestBinarySerializer(Logger logger, BinarySerializer serializer)
		{
			this.logger = logger;
			this.serializer = serializer;
		}

		public void serializeCommand(object objSelf, ChannelBuffer stream)
		{
		    BuyChest selfCasted = (BuyChest)objSelf;
			int headerStart = stream.writerIndex();
			
			stream.ensureWritableBytes(7);
			stream.writerIndex(headerStart + 7);

			// A single int makes the payload 4 bytes, so the computed length is 4 and the writer
			// ends at headerStart + 11.
			stream.writeInt(selfCasted.chestId);

			int length = stream.writerIndex() - headerStart - 7;
			// Remembers the end of the payload while the index moves back to headerStart for the
			// header. The reset afterwards puts the next write directly after this record.
			stream.markWriterIndex();
			stream.writerIndex(headerStart);
			BinaryCommandHeaderUtils.writeHeader (stream, 133, length);
			stream.resetWriterIndex();
			
		}

		public object deserializeCommand(ChannelBuffer stream, short commandId, int length)
		{
		BuyChest self = new BuyChest();
			stream.markReaderIndex();
		    try
		    {
		    self.chestId = stream.readInt();
		    return self;
		    }
		    catch (Exception e)
		    {
                // A failed read is logged together with the partly built command and turned into a
                // null result.
                logger.error("in deserialization: " + e.ToString(), e);
                logger.error("self: " + self);
		    }
		    return null;
		}
	}
}
