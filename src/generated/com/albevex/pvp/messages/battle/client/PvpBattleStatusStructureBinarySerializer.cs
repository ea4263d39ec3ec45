/*
 * Writes and reads PvpBattleStatusStructure as a block with no header, in this fixed order: int,
 * byte, flag byte, then three arrays that each begin with a 16-bit count. Int points take 4 bytes
 * each and hash bytes 1 each, while each looted resource is preceded by a marker short of 1 and
 * written by the ResourcesStructure serializer that the shared BinarySerializer returns. The
 * enclosing command's back-filled length covers all these bytes. Reading mirrors the order
 * exactly, and any exception makes it log and return null.
 */
using System;
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;

namespace generated.com.albevex.pvp.messages.battle.client
{
	public class PvpBattleStatusStructureBinarySerializer : IStructureSerializer {

		private Logger logger;
		private BinarySerializer serializer;

		public PvpBattleStatusStructureBinarySerializer(Logger logger, BinarySerializer serializer) {
			this.logger = logger;
			this.serializer = serializer;
		}

		/*
			Structure: PvpBattleStatusStructure
			Package: generated.com.albevex.pvp.messages.battle.client
		*/
		public void serializeStructure(object objSelf, ChannelBuffer stream) {
			// The cast throws if the object is not a PvpBattleStatusStructure.
			PvpBattleStatusStructure self = (PvpBattleStatusStructure)objSelf;

			// serialize parameter 'requestId'
			stream.writeInt(self.requestId);
			// serialize parameter 'playerNum'
			stream.writeByte(self.playerNum);
			// serialize parameter 'isFinal'
			stream.writeByte(self.isFinal ? (byte)0xFF : (byte)0x00);
			// serialize parameter 'points'
			int _arrayLen1141 = self.points != null ? self.points.Length : 0;
			// Points [10, 20] give prefix 00 02 and then 8 bytes of ints.
			stream.writeShort((short)(_arrayLen1141 & 0xFFFF));
			if (_arrayLen1141 > 0) {
				for(int _i1142 = 0; _i1142 < _arrayLen1141; _i1142++) {
					int points_item = self.points[_i1142];
					stream.writeInt(points_item);
				}
			}
			// serialize parameter 'lootedResources'
			int _arrayLen1143 = self.lootedResources != null ? self.lootedResources.Length : 0;
			stream.writeShort((short)(_arrayLen1143 & 0xFFFF));
			if (_arrayLen1143 > 0) {
				for(int _i1144 = 0; _i1144 < _arrayLen1143; _i1144++) {
					generated.com.albevex.orbix.messages.structures.ResourcesStructure lootedResources_item = self.lootedResources[_i1144];
					// A marker short is written before every element, so n resources cost 2n bytes
					// beyond their structures.
					stream.writeShort(1);
				// The serializer lookup runs once per element and writes straight into the same
				// stream.
				serializer.getStructureSerializer<generated.com.albevex.orbix.messages.structures.ResourcesStructure, generated.com.albevex.orbix.messages.structures.ResourcesStructure>().serializeStructure(lootedResources_item, stream);
				}
			}
			// serialize parameter 'hash'
			int _arrayLen1145 = self.hash != null ? self.hash.Length : 0;
			// A 3-byte hash gives prefix 00 03 and then the 3 bytes; with points [10, 20] and no
			// loot, the whole block is 4 + 1 + 1 + 2 + 8 + 2 + 2 + 3 = 23 bytes.
			stream.writeShort((short)(_arrayLen1145 & 0xFFFF));
			if (_arrayLen1145 > 0) {
				for(int _i1146 = 0; _i1146 < _arrayLen1145; _i1146++) {
					byte hash_item = self.hash[_i1146];
					stream.writeByte(hash_item);
				}
			}
		}
		/// <summary>
		/// Reads the fields in exactly the order serializeStructure wrote them; the block carries
		/// no field names or lengths of its own.
		/// </summary>
		public object deserializeStructure(ChannelBuffer stream) {
			PvpBattleStatusStructure self = new PvpBattleStatusStructure();
			try {
				// deserialize parameter 'requestId'					
				self.requestId = stream.readInt();
				// deserialize parameter 'playerNum'					
				self.playerNum = stream.readByte();
				// deserialize parameter 'isFinal'					
				self.isFinal = stream.readByte() != (byte)0x00;
				// deserialize parameter 'points'					
				int _array1147 = stream.readUnsignedShort();
				// The array is sized from the unsigned count, 0 to 65535, before any element is
				// read.
				int[] points = new int[_array1147];
				for(int _i1148 = 0; _i1148 < _array1147; _i1148++) {
					points[_i1148] = stream.readInt();
				}
				self.points = points;
				// deserialize parameter 'lootedResources'					
				int _array1149 = stream.readUnsignedShort();
				generated.com.albevex.orbix.messages.structures.ResourcesStructure[] lootedResources = new generated.com.albevex.orbix.messages.structures.ResourcesStructure[_array1149];
				for(int _i1150 = 0; _i1150 < _array1149; _i1150++) {
					// Discards the per-element marker that the serializer wrote before each
					// resource.
					stream.readShort();
					// deserializeStructure is called here rather than
					// deserializeStructureAndConvert, and if it returns null, that null is stored
					// as the element.
					lootedResources[_i1150] = (generated.com.albevex.orbix.messages.structures.ResourcesStructure)this.serializer.getStructureSerializer<generated.com.albevex.orbix.messages.structures.ResourcesStructure, generated.com.albevex.orbix.messages.structures.ResourcesStructure>().deserializeStructure(stream);
				}
				self.lootedResources = lootedResources;
				// deserialize parameter 'hash'					
				int _array1151 = stream.readUnsignedShort();
				byte[] hash = new byte[_array1151];
				for(int _i1152 = 0; _i1152 < _array1151; _i1152++) {
					hash[_i1152] = stream.readByte();
				}
				self.hash = hash;
				return self;
			}
			catch (System.Exception error) {
				// Any exception is logged together with the partly filled structure, and null is
				// returned.
				logger.error("in deserialization: " + error.ToString(), error);
				logger.error("self: " + self.ToString());
			}
			return null;
		}
		public object deserializeStructureAndConvert(ChannelBuffer stream) {
			// Only casts; a null result from deserializeStructure passes through as null.
			return (PvpBattleStatusStructure)this.deserializeStructure(stream);
		}
	}
}
