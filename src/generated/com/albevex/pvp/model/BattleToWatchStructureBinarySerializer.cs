/*
 * Converts BattleToWatchStructure to and from bytes as a nested structure with no header. Fields
 * go out in declaration order, and deserializeStructure reads them back in that same order. A read
 * failure is logged and yields null.
 */
using System;
using Albevex.Common;

using Albevex.Ported.Netty;

using Albevex.Serialization;


namespace generated.com.albevex.pvp.model
{
	
	
	
	
	
	public class BattleToWatchStructureBinarySerializer : IStructureSerializer {
		private Logger logger;
		
		private BinarySerializer serializer;
		
		
		
		public BattleToWatchStructureBinarySerializer(Logger logger, BinarySerializer serializer) {
			this.logger = logger;
			this.serializer = serializer;
		}

		// serializes structure structure
		public void serializeStructure(object objSelf, ChannelBuffer stream) {
			generated.com.albevex.pvp.model.BattleToWatchStructure self = ((generated.com.albevex.pvp.model.BattleToWatchStructure)(objSelf));
			// Fixed part is 8 + 4 + 2 + 8 = 22 bytes, plus the encoded size of each participant
			// string.
			stream.writeLong(self.battleId);
			stream.writeInt(self.watchers);
			int participantsLength = (self.participants != null) ? self.participants.Length : 0;
			stream.writeShort(((short)((participantsLength & 65535))));
			if ((participantsLength > 0)) {
				for (int i = 0; (i < participantsLength); i = (i + 1)) {
					string item = self.participants[i];
					// Strings are written back to back with no 16-bit marker, unlike the nested
					// structures in the other serializers.
					BinarySerializeUtils.writeUTF(stream, item);
				}
			}
			stream.writeLong(self.startBattleTime);
		}
		
		
		// deserializes structure structure
		public object deserializeStructure(ChannelBuffer stream) {
			generated.com.albevex.pvp.model.BattleToWatchStructure self = new generated.com.albevex.pvp.model.BattleToWatchStructure();
			try {
				long tmp_battleId = stream.readLong();
				self.battleId = tmp_battleId;
				int tmp_watchers = stream.readInt();
				self.watchers = tmp_watchers;
				// Count is read unsigned, matching the low 16 bits written by serializeStructure.
				int participantsLength = stream.readUnsignedShort();
				System.String[] ret_participants = new System.String[participantsLength];
				for (int i = 0; (i < participantsLength); i = (i + 1)) {
					System.String item = BinarySerializeUtils.readUTF(stream);
					ret_participants[i] = item;
				}
				// Non-null even when the sender had null.
				self.participants = ret_participants;
				long tmp_startBattleTime = stream.readLong();
				self.startBattleTime = tmp_startBattleTime;
				return self;
			}
			catch (System.Exception err) {
				logger.error(("in deserialization: " + err.ToString()), err);
				logger.error(("self: " + self));
			}
			return null;
		}
		
		// deserializes structure and casts it to its type
		public object deserializeStructureAndConvert(ChannelBuffer stream) {
			// Casts to BattleToWatchStructure; null from a failed read stays null.
			return ((generated.com.albevex.pvp.model.BattleToWatchStructure)(deserializeStructure(stream)));
		}
	}
}
