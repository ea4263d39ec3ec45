/*
 * Converts PvpReconnectRequest to bytes and back under command id 1024. The body holds an int, a
 * string, a byte, a string, a short and a long in that order: 15 fixed bytes plus whatever
 * writeUTF emits for the two strings. Its size is patched into a 7-byte header reserved up front.
 */
using System;
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;

namespace generated.com.albevex.pvp.messages.handshake.client
{

	public class PvpReconnectRequestBinarySerializer : ICommandSerializer
	{
		private Logger logger;
		private BinarySerializer serializer;
		public PvpReconnectRequestBinarySerializer(Logger logger, BinarySerializer serializer)
		{
			this.logger = logger;
			this.serializer = serializer;
		}

		public void serializeCommand(Object objSelf, ChannelBuffer stream)
		{
			PvpReconnectRequest self = (PvpReconnectRequest)objSelf;
			int commandHeaderWriterIndex = stream.writerIndex();
			stream.ensureWritableBytes(7);
			// The header slot is skipped now and filled last, because the body length is only
			// known after the strings are written.
			stream.writerIndex(commandHeaderWriterIndex + 7);
			
			stream.writeInt(self.profileId);
			BinarySerializeUtils.writeUTF(stream, self.uid);
			stream.writeByte(self.platformId);
			BinarySerializeUtils.writeUTF(stream, self.mainSessionKey);
			stream.writeShort(self.mainServerId);
			stream.writeLong(self.battleId);
			
			//<chain writer="writeInt" value="this.profileId" />
			//<chain writer="writeUTF" value="this.uid" />
			//<chain writer="writeByte" value="this.platformId" />
			//<chain writer="writeUTF" value="this.mainSessionKey" />
			//<chain writer="writeShort" value="this.mainServerId" />
			//<chain writer="writeLong" value="this.battleId" />
			int commandSize = stream.writerIndex() - commandHeaderWriterIndex - 7;
			// The end of the body is marked before moving back to write the header;
			// resetWriterIndex then restores the writer index to that end.
			stream.markWriterIndex();
			stream.writerIndex(commandHeaderWriterIndex);
			BinaryCommandHeaderUtils.writeHeader(stream, 1024, commandSize);
			stream.resetWriterIndex();
		}

		public object deserializeCommand(ChannelBuffer stream, short commandId, int length)
		{
			PvpReconnectRequest self = new PvpReconnectRequest();
			stream.markReaderIndex();
			// The reads mirror the writes exactly. A truncated or malformed body makes a read
			// throw, which is logged together with the partial command, and null is returned.
			try {
				self.profileId = stream.readInt();
				self.uid = BinarySerializeUtils.readUTF(stream);
				self.platformId = stream.readByte();
				self.mainSessionKey = BinarySerializeUtils.readUTF(stream);
				self.mainServerId = stream.readShort();
				self.battleId = stream.readLong();
				return self;
			}
			catch(Exception e) {
				logger.error("in deserialization: " + e.ToString(), e);
				logger.error("self: " + self);
			}
			return null;
		}
	}
}
