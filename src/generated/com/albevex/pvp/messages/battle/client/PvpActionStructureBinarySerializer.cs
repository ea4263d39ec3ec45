/*
 * Writes and reads PvpActionStructure as a block with no header: one byte, then a 16-bit count and
 * that many bytes. Unlike the command serializers, it reserves no header and records no length, so
 * the enclosing command's length covers these bytes. deserializeStructureAndConvert only casts the
 * result of deserializeStructure.
 */
using System;
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;

namespace generated.com.albevex.pvp.messages.battle.client
{
	public class PvpActionStructureBinarySerializer : IStructureSerializer {

		private Logger logger;
		private BinarySerializer serializer;

		public PvpActionStructureBinarySerializer(Logger logger, BinarySerializer serializer) {
			this.logger = logger;
			this.serializer = serializer;
		}

		/*
			Structure: PvpActionStructure
			Package: generated.com.albevex.pvp.messages.battle.client
		*/
		public void serializeStructure(object objSelf, ChannelBuffer stream) {
			PvpActionStructure self = (PvpActionStructure)objSelf;

			// serialize parameter 'playerNum'
			stream.writeByte(self.playerNum);
			// serialize parameter 'actions'
			int _arrayLen1137 = self.actions != null ? self.actions.Length : 0;
			// The count is masked to 16 bits; 4 actions give prefix 00 04 followed by 4 bytes, 7
			// bytes in total with the player number.
			stream.writeShort((short)(_arrayLen1137 & 0xFFFF));
			if (_arrayLen1137 > 0) {
				for(int _i1138 = 0; _i1138 < _arrayLen1137; _i1138++) {
					byte actions_item = self.actions[_i1138];
					stream.writeByte(actions_item);
				}
			}
		}
		public object deserializeStructure(ChannelBuffer stream) {
			PvpActionStructure self = new PvpActionStructure();
			try {
				// deserialize parameter 'playerNum'					
				self.playerNum = stream.readByte();
				// deserialize parameter 'actions'					
				int _array1139 = stream.readUnsignedShort();
				byte[] actions = new byte[_array1139];
				for(int _i1140 = 0; _i1140 < _array1139; _i1140++) {
					actions[_i1140] = stream.readByte();
				}
				self.actions = actions;
				return self;
			}
			catch (System.Exception error) {
				// Read failures are logged and turned into null.
				logger.error("in deserialization: " + error.ToString(), error);
				logger.error("self: " + self.ToString());
			}
			return null;
		}
		public object deserializeStructureAndConvert(ChannelBuffer stream) {
			// A null from deserializeStructure passes through the cast unchanged.
			return (PvpActionStructure)this.deserializeStructure(stream);
		}
	}
}
