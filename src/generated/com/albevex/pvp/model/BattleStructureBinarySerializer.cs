/*
 * Converts BattleStructure to and from bytes as a nested structure, so unlike the command
 * serializers it writes no header and no length. serializeStructure writes the fields one after
 * another in declaration order. deserializeStructure reads them back in the same order and must
 * stay in step with it, since nothing on the wire names a field. Arrays are a 16-bit count
 * followed by their items; items that are structures get a 16-bit marker and go through the
 * serializers that the shared BinarySerializer returns for their types. Any failure while reading
 * is logged and turned into a null result.
 */
using System;
using Albevex.Common;

using Albevex.Ported.Netty;

using Albevex.Serialization;


namespace generated.com.albevex.pvp.model
{
	
	
	
	
	
	public class BattleStructureBinarySerializer : IStructureSerializer {
		private Logger logger;
		
		private BinarySerializer serializer;
		
		
		
		public BattleStructureBinarySerializer(Logger logger, BinarySerializer serializer) {
			this.logger = logger;
			this.serializer = serializer;
		}

		// serializes structure structure
		public void serializeStructure(object objSelf, ChannelBuffer stream) {
			generated.com.albevex.pvp.model.BattleStructure self = ((generated.com.albevex.pvp.model.BattleStructure)(objSelf));
			// Fixed part: 2 + 8 + 8 + 8 = 26 bytes before the first array count.
			stream.writeShort(self.battleType);
			stream.writeLong(self.battleId);
			stream.writeLong(self.startBattleTime);
			stream.writeLong(self.finishBattleTime);
			int participantsLength = (self.participants != null) ? self.participants.Length : 0;
			// Only the low 16 bits of the count are written; the reader takes them as unsigned, 0
			// to 65535.
			stream.writeShort(((short)((participantsLength & 65535))));
			if ((participantsLength > 0)) {
				for (int i = 0; (i < participantsLength); i = (i + 1)) {
					generated.com.albevex.pvp.model.PvpProfileStructure item = self.participants[i];
					// Marker written before every nested structure; deserializeStructure reads it
					// and drops it without checking the value.
					stream.writeShort(1);
					serializer.getStructureSerializer<generated.com.albevex.pvp.model.PvpProfileStructure, generated.com.albevex.pvp.model.PvpProfileStructure>().serializeStructure(item, stream);
				}
			}
			stream.writeInt(self.seed);
			int miningCampsLength = (self.miningCamps != null) ? self.miningCamps.Length : 0;
			stream.writeShort(((short)((miningCampsLength & 65535))));
			if ((miningCampsLength > 0)) {
				// Short arrays carry no marker, so three mining camps take 2 + 3 × 2 = 8 bytes.
				for (int i = 0; (i < miningCampsLength); i = (i + 1)) {
					short item = self.miningCamps[i];
					stream.writeShort(item);
				}
			}
			// battleTacts and battleStatusList follow the same count, marker and nested-structure
			// layout as participants.
			int battleTactsLength = (self.battleTacts != null) ? self.battleTacts.Length : 0;
			stream.writeShort(((short)((battleTactsLength & 65535))));
			if ((battleTactsLength > 0)) {
				for (int i = 0; (i < battleTactsLength); i = (i + 1)) {
					generated.com.albevex.pvp.messages.battle.server.PvpTactStructure item = self.battleTacts[i];
					stream.writeShort(1);
					serializer.getStructureSerializer<generated.com.albevex.pvp.messages.battle.server.PvpTactStructure, generated.com.albevex.pvp.messages.battle.server.PvpTactStructure>().serializeStructure(item, stream);
				}
			}
			int battleStatusListLength = (self.battleStatusList != null) ? self.battleStatusList.Length : 0;
			stream.writeShort(((short)((battleStatusListLength & 65535))));
			if ((battleStatusListLength > 0)) {
				for (int i = 0; (i < battleStatusListLength); i = (i + 1)) {
					generated.com.albevex.pvp.messages.battle.client.PvpBattleStatusStructure item = self.battleStatusList[i];
					stream.writeShort(1);
					serializer.getStructureSerializer<generated.com.albevex.pvp.messages.battle.client.PvpBattleStatusStructure, generated.com.albevex.pvp.messages.battle.client.PvpBattleStatusStructure>().serializeStructure(item, stream);
				}
			}
			// result uses the same bare-short layout as miningCamps.
			int resultLength = (self.result != null) ? self.result.Length : 0;
			stream.writeShort(((short)((resultLength & 65535))));
			if ((resultLength > 0)) {
				for (int i = 0; (i < resultLength); i = (i + 1)) {
					short item = self.result[i];
					stream.writeShort(item);
				}
			}
			// The flag takes one byte, 255 for true and 0 for false. With every array null or
			// empty, the whole structure is 26 + 2 + 4 + 2 + 2 + 2 + 2 + 1 = 41 bytes.
			stream.writeByte(((byte)((self.hasNonMatchedBattleStatus ? 255 : 0))));
		}
		
		
		// deserializes structure structure
		public object deserializeStructure(ChannelBuffer stream) {
			generated.com.albevex.pvp.model.BattleStructure self = new generated.com.albevex.pvp.model.BattleStructure();
			try {
				short tmp_battleType = stream.readShort();
				self.battleType = tmp_battleType;
				long tmp_battleId = stream.readLong();
				self.battleId = tmp_battleId;
				long tmp_startBattleTime = stream.readLong();
				self.startBattleTime = tmp_startBattleTime;
				long tmp_finishBattleTime = stream.readLong();
				self.finishBattleTime = tmp_finishBattleTime;
				// Counts are read unsigned, so a written count cannot turn negative here.
				int participantsLength = stream.readUnsignedShort();
				generated.com.albevex.pvp.model.PvpProfileStructure[] ret_participants = new generated.com.albevex.pvp.model.PvpProfileStructure[participantsLength];
				for (int i = 0; (i < participantsLength); i = (i + 1)) {
					// Discard the marker short that serializeStructure placed before each
					// participant.
					stream.readShort();
					ret_participants[i] = ((generated.com.albevex.pvp.model.PvpProfileStructure)(serializer.getStructureSerializer<generated.com.albevex.pvp.model.PvpProfileStructure, generated.com.albevex.pvp.model.PvpProfileStructure>().deserializeStructure(stream)));
				}
				self.participants = ret_participants;
				int tmp_seed = stream.readInt();
				self.seed = tmp_seed;
				int miningCampsLength = stream.readUnsignedShort();
				// A null array on the sending side comes back as an empty array, never null.
				short[] ret_miningCamps = new short[miningCampsLength];
				for (int i = 0; (i < miningCampsLength); i = (i + 1)) {
					short item = stream.readShort();
					ret_miningCamps[i] = item;
				}
				self.miningCamps = ret_miningCamps;
				int battleTactsLength = stream.readUnsignedShort();
				generated.com.albevex.pvp.messages.battle.server.PvpTactStructure[] ret_battleTacts = new generated.com.albevex.pvp.messages.battle.server.PvpTactStructure[battleTactsLength];
				for (int i = 0; (i < battleTactsLength); i = (i + 1)) {
					stream.readShort();
					ret_battleTacts[i] = ((generated.com.albevex.pvp.messages.battle.server.PvpTactStructure)(serializer.getStructureSerializer<generated.com.albevex.pvp.messages.battle.server.PvpTactStructure, generated.com.albevex.pvp.messages.battle.server.PvpTactStructure>().deserializeStructure(stream)));
				}
				self.battleTacts = ret_battleTacts;
				int battleStatusListLength = stream.readUnsignedShort();
				generated.com.albevex.pvp.messages.battle.client.PvpBattleStatusStructure[] ret_battleStatusList = new generated.com.albevex.pvp.messages.battle.client.PvpBattleStatusStructure[battleStatusListLength];
				for (int i = 0; (i < battleStatusListLength); i = (i + 1)) {
					stream.readShort();
					ret_battleStatusList[i] = ((generated.com.albevex.pvp.messages.battle.client.PvpBattleStatusStructure)(serializer.getStructureSerializer<generated.com.albevex.pvp.messages.battle.client.PvpBattleStatusStructure, generated.com.albevex.pvp.messages.battle.client.PvpBattleStatusStructure>().deserializeStructure(stream)));
				}
				self.battleStatusList = ret_battleStatusList;
				int resultLength = stream.readUnsignedShort();
				short[] ret_result = new short[resultLength];
				for (int i = 0; (i < resultLength); i = (i + 1)) {
					short item = stream.readShort();
					ret_result[i] = item;
				}
				self.result = ret_result;
				// Any nonzero byte reads as true, so the 255 written for true round-trips, and so
				// would 1.
				bool tmp_hasNonMatchedBattleStatus = (0 != stream.readByte());
				self.hasNonMatchedBattleStatus = tmp_hasNonMatchedBattleStatus;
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
			// The cast only changes the static type; a null from deserializeStructure passes
			// through as null.
			return ((generated.com.albevex.pvp.model.BattleStructure)(deserializeStructure(stream)));
		}
	}
}
