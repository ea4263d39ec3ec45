/*
 * Converts PvpBattleStatus to and from the stream as command 1009. The body is the battle id, a
 * marker short of 1, and then the nested status structure written by the serializer that the
 * shared BinarySerializer returns. The header is filled in afterwards with the measured body
 * length. Reading discards the marker and returns null on failure.
 */
using System;
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;

namespace generated.com.albevex.pvp.messages.battle.client
{
	public class PvpBattleStatusBinarySerializer : ICommandSerializer {

		private Logger logger;
		private BinarySerializer serializer;

		public PvpBattleStatusBinarySerializer(Logger logger, BinarySerializer serializer) {
			this.logger = logger;
			this.serializer = serializer;
		}

		/*
			Command: PvpBattleStatus (id=1009)
			Package: generated.com.albevex.pvp.messages.battle.client
		*/
		public void serializeCommand(object objSelf, ChannelBuffer stream) {
			PvpBattleStatus self = (PvpBattleStatus)objSelf;

			int _commandStartOffset = stream.writerIndex();
			stream.ensureWritableBytes(7);
			// Reserves 7 header bytes; everything written after this counts toward the body
			// length.
			stream.writerIndex(_commandStartOffset + 7);

			// serialize parameter 'battleId'
			stream.writeLong(self.battleId);
			// serialize parameter 'battleStatusStructure'
			stream.writeShort(1);
			// The marker must match the single readShort in deserializeCommand, or the nested
			// structure would be read two bytes off.
			serializer.getStructureSerializer<PvpBattleStatusStructure, PvpBattleStatusStructure>().serializeStructure(self.battleStatusStructure, stream);

			int _commandEndOffset = stream.writerIndex();
			// A status with one point, no loot and an empty hash is 4 + 1 + 1 + 2 + 4 + 2 + 2 = 16
			// bytes, giving a length of 8 + 2 + 16 = 26.
			int _commandLength = _commandEndOffset - _commandStartOffset - 7;
			stream.markWriterIndex();
			// Writes the header over the reserved bytes, then resets the writer to the end of the
			// body.
			stream.writerIndex(_commandStartOffset);
			BinaryCommandHeaderUtils.writeHeader(stream, 1009, _commandLength);
			stream.resetWriterIndex();
		}
		public object deserializeCommand(ChannelBuffer stream, short commandId, int length) {
			PvpBattleStatus self = new PvpBattleStatus();			

			stream.markReaderIndex();
			try {
				// deserialize parameter 'battleId'					
				self.battleId = stream.readLong();
				// deserialize parameter 'battleStatusStructure'					
				stream.readShort();
				// A null returned by the nested deserializer is stored as the field, and the
				// command is still returned.
				self.battleStatusStructure = (PvpBattleStatusStructure)this.serializer.getStructureSerializer<PvpBattleStatusStructure, PvpBattleStatusStructure>().deserializeStructureAndConvert(stream);					
				return self;
			}
			catch (System.Exception error) {
				// The error is logged with the partial command, then null is returned.
				logger.error("in deserialization: " + error.ToString(), error);
				logger.error("self: " + self.ToString());
			}
			return null;
		}
		
	}
}
