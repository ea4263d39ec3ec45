/*
 * Writes and reads StartPvpBattle as command 2001. A 7-byte header slot is reserved, and the
 * payload of battle id, session key and player number follows. The header is then filled in with
 * the payload length before the writer index returns to the end of the payload. deserializeCommand
 * reads the same three fields in the same order.
 */
using System;
using Albevex.Common;

using Albevex.Ported.Netty;

using Albevex.Serialization;


namespace generated.com.albevex.pvp.messages.handshake.server
{
	
	
	
	
	
	public class StartPvpBattleBinarySerializer : ICommandSerializer {
		private Logger logger;
		
		private BinarySerializer serializer;
		
		
		
		public StartPvpBattleBinarySerializer(Logger logger, BinarySerializer serializer) {
			this.logger = logger;
			this.serializer = serializer;
		}

		// serializes command command
		public void serializeCommand(object objSelf, ChannelBuffer stream) {
			generated.com.albevex.pvp.messages.handshake.server.StartPvpBattle self = ((generated.com.albevex.pvp.messages.handshake.server.StartPvpBattle)(objSelf));
			int markerIndex = stream.writerIndex();
			stream.ensureWritableBytes(7);
			stream.writerIndex((markerIndex + 7));
			stream.writeLong(self.battleId);
			BinarySerializeUtils.writeUTF(stream, self.sessionKey);
			stream.writeByte(self.playerNum);
			// Payload size is 8 + the encoded size of the session key + 1.
			int length = ((stream.writerIndex() - markerIndex) 
						- 7);
			stream.markWriterIndex();
			stream.writerIndex(markerIndex);
			BinaryCommandHeaderUtils.writeHeader(stream, 2001, length);
			stream.resetWriterIndex();
		}
		
		
		// deserializes command
		public object deserializeCommand(ChannelBuffer stream, short commandId, int length) {
			generated.com.albevex.pvp.messages.handshake.server.StartPvpBattle self = new generated.com.albevex.pvp.messages.handshake.server.StartPvpBattle();
			stream.markReaderIndex();
			try {
				long tmp_battleId = stream.readLong();
				self.battleId = tmp_battleId;
				// Read order must match the write order, since the wire carries no field names.
				System.String tmps_sessionKey = BinarySerializeUtils.readUTF(stream);
				self.sessionKey = tmps_sessionKey;
				byte tmp_playerNum = stream.readByte();
				self.playerNum = tmp_playerNum;
				return self;
			}
			catch (System.Exception err) {
				logger.error(("in deserialization: " + err.ToString()), err);
				// Builds the log text by hand instead of calling ToString, and leaves the session
				// key out entirely.
				logger.error(("self: {\"COMMAND\": \"StartPvpBattle\", \"battleId\": " + self.battleId + ", \"playerNum\": " + self.playerNum + "}"));
			}
			return null;
		}
	}
}
