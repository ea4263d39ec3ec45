/*
 * Converts PvpReplayRequest to bytes and back under command id 1025. The body is the int profile
 * id, uid string, platform byte, session key string, short server id and long battle id. That is
 * 15 fixed bytes plus the two writeUTF encodings, behind a 7-byte header whose size field is
 * filled in last.
 */
using System;
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;

namespace generated.com.albevex.pvp.messages.handshake.client
{

	public class PvpReplayRequestBinarySerializer : ICommandSerializer
	{
		private Logger logger;
		private BinarySerializer serializer;
		public PvpReplayRequestBinarySerializer(Logger logger, BinarySerializer serializer)
		{
			this.logger = logger;
			this.serializer = serializer;
		}

		public void serializeCommand(Object objSelf, ChannelBuffer stream)
		{
			PvpReplayRequest self = (PvpReplayRequest)objSelf;
			int commandHeaderWriterIndex = stream.writerIndex();
			stream.ensureWritableBytes(7);
			// Skipping the 7 reserved bytes lets the body be written first; the header needs the
			// body length, which is only known afterwards.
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
			// Marking the body end, rewinding to the slot and then resetting keeps the writer
			// index after the body for whatever the caller writes next.
			stream.markWriterIndex();
			stream.writerIndex(commandHeaderWriterIndex);
			BinaryCommandHeaderUtils.writeHeader(stream, 1025, commandSize);
			stream.resetWriterIndex();
		}

		public object deserializeCommand(ChannelBuffer stream, short commandId, int length)
		{
			PvpReplayRequest self = new PvpReplayRequest();
			stream.markReaderIndex();
			// The read order must match the write order above. Any read failure is logged with the
			// partial object, and the method returns null.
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
