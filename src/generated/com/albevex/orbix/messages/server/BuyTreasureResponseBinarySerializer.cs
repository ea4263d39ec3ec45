/*
 * Encodes and decodes the treasure response in this order: status, error string, an int array
 * written as an unsigned 16-bit count plus 4 bytes per element, then the gem int. All of it
 * follows a 7-byte gap that is later filled with a header carrying the body length. The reader
 * must keep this exact order, because gem is only reached after the whole array has been consumed.
 */
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;
using generated.com.albevex.orbix.messages.server;
using System;
namespace generated.com.albevex.orbix.messages.server{
	public class BuyTreasureResponseBinarySerializer : ICommandSerializer {
		private Logger logger;
		private BinarySerializer serializer;
		public BuyTreasureResponseBinarySerializer(Logger logger, BinarySerializer serializer) {
			this.logger = logger;
			this.serializer = serializer;
		}
		public void serializeCommand(object objSelf, ChannelBuffer stream) {
			BuyTreasureResponse self = (BuyTreasureResponse)objSelf;
			int headerIndex = stream.writerIndex();
            stream.ensureWritableBytes(7);
            stream.writerIndex(headerIndex + 7);
			stream.writeShort(self.status);
			BinarySerializeUtils.writeUTF(stream, self.errors);
			// Null and empty arrays are written identically, as a zero count with nothing after
			// it.
			int resourcesArrayLength = self.resources != null ? self.resources.Length : 0;
            stream.writeShort((short)(resourcesArrayLength & 0xffff));
            if (resourcesArrayLength > 0) {
                for (int i = 0; i < resourcesArrayLength; i++) {
                    int item0 = self.resources[i];
                    stream.writeInt(item0);
                }
            }
			// With two resources, the array section takes 2 + 2 × 4 = 10 bytes, and gem follows
			// with 4 more.
			stream.writeInt(self.gem);
			int length =  stream.writerIndex() - headerIndex - 7;
			stream.markWriterIndex();
            stream.writerIndex(headerIndex);
			BinaryCommandHeaderUtils.writeHeader(stream, 10012, length);
            stream.resetWriterIndex();
		}
		public object deserializeCommand(ChannelBuffer stream, short commandId, int length) {
			BuyTreasureResponse self = new BuyTreasureResponse();
			stream.markReaderIndex();
			try {	
				short newStatus = stream.readShort();
				self.status = newStatus;
				self.errors = BinarySerializeUtils.readUTF(stream);
				int resourcesArrayLength = stream.readUnsignedShort();
                // The count is read back unsigned, between 0 and 65535, and a count of zero yields
                // an empty array rather than null.
                int[] resources = new int[resourcesArrayLength];
                for (int i = 0; i < resourcesArrayLength; i++) {
                    var item = stream.readInt();
                    resources[i] = item;
                }
                self.resources = resources;
				int newGem = stream.readInt();
				self.gem = newGem;
				return self;
			}
			catch (Exception e) {
				logger.error ("in deserialization: " + e.ToString(), e);
				logger.error ("self: " + self);
			}
			return null;
		}
	}
}
