/*
 * Encodes and decodes a message carrying a status, an error string and an int array. The array is
 * framed as an unsigned 16-bit count followed by 4 bytes per element. Everything is placed after a
 * 7-byte gap that is later filled with a header holding the body length, and the reader consumes
 * the fields in the same order the writer produces them.
 */
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;
using generated.com.albevex.orbix.messages.server;
using System;
namespace generated.com.albevex.orbix.messages.server{
	public class BoostRemoveObstacleResponseBinarySerializer : ICommandSerializer {
		private Logger logger;
		private BinarySerializer serializer;
		public BoostRemoveObstacleResponseBinarySerializer(Logger logger, BinarySerializer serializer) {
			this.logger = logger;
			this.serializer = serializer;
		}
		public void serializeCommand(object objSelf, ChannelBuffer stream) {
			BoostRemoveObstacleResponse self = (BoostRemoveObstacleResponse)objSelf;
			int headerIndex = stream.writerIndex();
            stream.ensureWritableBytes(7);
            stream.writerIndex(headerIndex + 7);
			stream.writeShort(self.status);
			BinarySerializeUtils.writeUTF(stream, self.errors);
			// A null array and an empty one both produce a zero count with no elements after it.
			int resourcesArrayLength = self.resources != null ? self.resources.Length : 0;
            stream.writeShort((short)(resourcesArrayLength & 0xffff));
            if (resourcesArrayLength > 0) {
                for (int i = 0; i < resourcesArrayLength; i++) {
                    int item0 = self.resources[i];
                    stream.writeInt(item0);
                }
            }
			// For example, three resources add 2 + 3 × 4 = 14 bytes to the body, on top of the
			// status and the error string.
			int length =  stream.writerIndex() - headerIndex - 7;
			stream.markWriterIndex();
            stream.writerIndex(headerIndex);
			BinaryCommandHeaderUtils.writeHeader(stream, 10027, length);
            stream.resetWriterIndex();
		}
		public object deserializeCommand(ChannelBuffer stream, short commandId, int length) {
			BoostRemoveObstacleResponse self = new BoostRemoveObstacleResponse();
			stream.markReaderIndex();
			try {	
				short newStatus = stream.readShort();
				self.status = newStatus;
				self.errors = BinarySerializeUtils.readUTF(stream);
				int resourcesArrayLength = stream.readUnsignedShort();
                // The count read back lies between 0 and 65535, and a count of zero gives an empty
                // array, never null.
                int[] resources = new int[resourcesArrayLength];
                for (int i = 0; i < resourcesArrayLength; i++) {
                    var item = stream.readInt();
                    resources[i] = item;
                }
                self.resources = resources;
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
