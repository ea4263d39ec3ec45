/*
 * Defines a client command carrying an int array and its length-prefixed binary serializer. The
 * writer reserves a 7-byte header and writes a 2-byte element count, then each element as an int.
 * It then backfills the header with the constant 7 and the payload length. The reader takes the
 * count as an unsigned short and reads exactly that many ints into a new array.
 */
using System;
using System.Runtime;
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;
namespace generated.com.albevex.orbix.messages.client{
	public class BuyResource :  BasicCommand{
		
		public int[] resources;
		
		public BuyResource()
		{
		}

		public int[] getResources(){
		    return resources;
		}

		public void setResources(int[] resources){
		    this.resources = resources;
		}

		public override string ToString(){
		    return "{\"COMMAND\": \"BuyResource\", \"resources\": " + BinarySerializeUtils.arrayToString(resources) + "}";
		}

	}

	public class BuyResourceBinarySerializer : ICommandSerializer {

		private Logger logger;

		private BinarySerializer serializer;

		public BuyResourceBinarySerializer(Logger logger, BinarySerializer serializer)
		{
			this.logger = logger;
			this.serializer = serializer;
		}

		public void serializeCommand(object objSelf, ChannelBuffer stream)
		{
		    BuyResource selfCasted = (BuyResource)objSelf;
			int headerStart = stream.writerIndex();
			
			stream.ensureWritableBytes(7);
			stream.writerIndex(headerStart + 7);

			// A null array is written as count 0, so the reader produces an empty array, not null.
			int resources_len = selfCasted.resources != null ? selfCasted.resources.Length : 0;
			// The count goes out as 2 bytes and is read back unsigned, so counts from 0 to 65535
			// round-trip.
			stream.writeShort((short)(resources_len & 0xFFFF));
			if(resources_len > 0)
			{
				for(int i = 0;i < resources_len; i++)
				{
					int objSelfCasted_element = selfCasted.resources [i];

					stream.writeInt(objSelfCasted_element);
				}
			}
			
			// For example, resources [5, 9] gives 2 count bytes plus 2 × 4 element bytes, so the
			// length is 10.
			int length = stream.writerIndex() - headerStart - 7;
			stream.markWriterIndex();
			stream.writerIndex(headerStart);
			BinaryCommandHeaderUtils.writeHeader (stream, 7, length);
			stream.resetWriterIndex();
			
		}

		public object deserializeCommand(ChannelBuffer stream, short commandId, int length)
		{
		BuyResource self = new BuyResource();
			stream.markReaderIndex();
		    try
		    {
			// The reader trusts this prefix for the array size. A count of 0 yields an empty array
			// and no element reads.
			int resources_len = (int)stream.readUnsignedShort();
			int[] resources_l = new int[resources_len];
			for(int i = 0; i < resources_len ; i++)
			{
				resources_l[i] = stream.readInt();
			}
			self.resources = resources_l;
		    return self;
		    }
		    catch (Exception e)
		    {
                // A short or broken stream lands here; the error is logged with the partial
                // command and null is returned.
                logger.error("in deserialization: " + e.ToString(), e);
                logger.error("self: " + self);
		    }
		    return null;
		}
	}
}
