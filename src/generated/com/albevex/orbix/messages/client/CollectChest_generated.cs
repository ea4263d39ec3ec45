/*
 * Defines a client command holding one int, chestIndex, and its serializer. The serializer
 * reserves a 7-byte header, writes the int, then goes back to write the constant 124 and the
 * payload length into the header. Afterwards it restores the writer to the end of the payload. The
 * deserializer reads one int into a new command.
 */
using System;
using System.Runtime;
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;
namespace generated.com.albevex.orbix.messages.client{
	public class CollectChest :  BasicCommand{
		
		public int chestIndex;
		
		public CollectChest()
		{
		}

		public int getChestIndex(){
		    return chestIndex;
		}

		public void setChestIndex(int chestIndex){
		    this.chestIndex = chestIndex;
		}

		public override string ToString(){
		    return "{\"COMMAND\": \"CollectChest\", \"chestIndex\": " + chestIndex + "}";
		}

	}

	public class CollectChestBinarySerializer : ICommandSerializer {

		private Logger logger;

		private BinarySerializer serializer;

		public CollectChestBinarySerializer(Logger logger, BinarySerializer serializer)
		{
			this.logger = logger;
			this.serializer = serializer;
		}

		public void serializeCommand(object objSelf, ChannelBuffer stream)
		{
		    CollectChest selfCasted = (CollectChest)objSelf;
			int headerStart = stream.writerIndex();
			
			stream.ensureWritableBytes(7);
			stream.writerIndex(headerStart + 7);

			// A 4-byte int is the whole payload, so the header will record length 4 and the writer
			// ends at headerStart + 11.
			stream.writeInt(selfCasted.chestIndex);

			int length = stream.writerIndex() - headerStart - 7;
			// The mark and reset pair puts the header in front of the payload while leaving the
			// writer after the payload for subsequent writes.
			stream.markWriterIndex();
			stream.writerIndex(headerStart);
			BinaryCommandHeaderUtils.writeHeader (stream, 124, length);
			stream.resetWriterIndex();
			
		}

		public object deserializeCommand(ChannelBuffer stream, short commandId, int length)
		{
			// Each call builds its own command object, so results from separate calls are distinct
			// instances.
			CollectChest self = new CollectChest();
			stream.markReaderIndex();
		    try
		    {
		    self.chestIndex = stream.readInt();
		    return self;
		    }
		    catch (Exception e)
		    {
                // If the int cannot be read, the error and the partial command are logged and null
                // is returned.
                logger.error("in deserialization: " + e.ToString(), e);
                logger.error("self: " + self);
		    }
		    return null;
		}
	}
}
