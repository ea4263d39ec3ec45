/*
 * Writes and reads the binary form of PvpCallToBattle, a command carrying a profile id, a battle
 * type, a battle id and a list of participant profiles. serializeCommand reserves a 7-byte header
 * slot and writes the payload after it. It then goes back and fills the header with command id
 * 2002 and the payload length. deserializeCommand reads the same fields in the same order from the
 * current reader position and takes no header bytes itself. Each participant goes through the
 * PvpProfileStructure serializer obtained from the shared BinarySerializer.
 */
using System;
using Albevex.Common;

using Albevex.Ported.Netty;

using Albevex.Serialization;


namespace generated.com.albevex.pvp.messages.handshake.server
{
	
	
	
	
	
	public class PvpCallToBattleBinarySerializer : ICommandSerializer {
		private Logger logger;
		
		private BinarySerializer serializer;
		
		
		
		public PvpCallToBattleBinarySerializer(Logger logger, BinarySerializer serializer) {
			this.logger = logger;
			this.serializer = serializer;
		}

		// serializes command command
		public void serializeCommand(object objSelf, ChannelBuffer stream) {
			generated.com.albevex.pvp.messages.handshake.server.PvpCallToBattle self = ((generated.com.albevex.pvp.messages.handshake.server.PvpCallToBattle)(objSelf));
			int markerIndex = stream.writerIndex();
			// Skip 7 bytes for the header, so the payload can be written first and its length is
			// known before the header is filled in.
			stream.ensureWritableBytes(7);
			stream.writerIndex((markerIndex + 7));
			stream.writeInt(self.profileId);
			stream.writeShort(self.battleType);
			stream.writeLong(self.battleId);
			// A null participants array is sent as count 0, and the reader turns it into an empty
			// array, not null.
			int participantsLength = (self.participants != null) ? self.participants.Length : 0;
			stream.writeShort(((short)((participantsLength & 65535))));
			if ((participantsLength > 0)) {
				for (int i = 0; (i < participantsLength); i = (i + 1)) {
					generated.com.albevex.pvp.model.PvpProfileStructure item = self.participants[i];
					// Marker written before each nested structure; deserializeCommand reads it and
					// drops it.
					stream.writeShort(1);
					serializer.getStructureSerializer<generated.com.albevex.pvp.model.PvpProfileStructure, generated.com.albevex.pvp.model.PvpProfileStructure>().serializeStructure(item, stream);
				}
			}
			// Payload size without the header: with no participants it is 4 + 2 + 8 + 2 = 16
			// bytes.
			int length = ((stream.writerIndex() - markerIndex) 
						- 7);
			// Save the end of the payload, write the header at the reserved slot, then restore the
			// writer index so later writes follow the payload.
			stream.markWriterIndex();
			stream.writerIndex(markerIndex);
			BinaryCommandHeaderUtils.writeHeader(stream, 2002, length);
			stream.resetWriterIndex();
		}
		
		
		// deserializes command
		public object deserializeCommand(ChannelBuffer stream, short commandId, int length) {
			generated.com.albevex.pvp.messages.handshake.server.PvpCallToBattle self = new generated.com.albevex.pvp.messages.handshake.server.PvpCallToBattle();
			stream.markReaderIndex();
			try {
				self.profileId = stream.readInt();
				short tmp_battleType = stream.readShort();
				self.battleType = tmp_battleType;
				self.battleId = stream.readLong();
				int participantsLength = stream.readUnsignedShort();
				generated.com.albevex.pvp.model.PvpProfileStructure[] ret_participants = new generated.com.albevex.pvp.model.PvpProfileStructure[participantsLength];
				for (int i = 0; (i < participantsLength); i = (i + 1)) {
					// Discard the marker short written before each participant.
					stream.readShort();
					ret_participants[i] = ((generated.com.albevex.pvp.model.PvpProfileStructure)(serializer.getStructureSerializer<generated.com.albevex.pvp.model.PvpProfileStructure, generated.com.albevex.pvp.model.PvpProfileStructure>().deserializeStructureAndConvert(stream)));
				}
				self.participants = ret_participants;
				return self;
			}
			catch (System.Exception err) {
				logger.error(("in deserialization: " + err.ToString()), err);
				logger.error(("self: " + self));
			}
			return null;
		}
	}
}
