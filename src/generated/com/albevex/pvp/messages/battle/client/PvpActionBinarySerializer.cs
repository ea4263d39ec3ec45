/*
 * Converts PvpAction to and from the stream as command 1007. After the battle id, it writes a
 * marker short of 1 and then hands the nested structure to the serializer that the shared
 * BinarySerializer returns. The nested bytes go into the same stream, so the back-filled header
 * length covers them. Reading mirrors this and discards the marker.
 */
using System;
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;

namespace generated.com.albevex.pvp.messages.battle.client
{
	public class PvpActionBinarySerializer : ICommandSerializer {

		private Logger logger;
		private BinarySerializer serializer;

		public PvpActionBinarySerializer(Logger logger, BinarySerializer serializer) {
			this.logger = logger;
			this.serializer = serializer;
		}

		/*
			Command: PvpAction (id=1007)
			Package: generated.com.albevex.pvp.messages.battle.client
		*/
		public void serializeCommand(object objSelf, ChannelBuffer stream) {
			PvpAction self = (PvpAction)objSelf;

			int _commandStartOffset = stream.writerIndex();
			stream.ensureWritableBytes(7);
			// Reserves the header; the nested structure's bytes will follow the battle id and
			// marker inside this body.
			stream.writerIndex(_commandStartOffset + 7);

			// serialize parameter 'battleId'
			stream.writeLong(self.battleId);
			// serialize parameter 'actionStructure'
			stream.writeShort(1);
			// A marker short of 1 precedes the nested structure, and the reader discards exactly
			// one short at this point, so removing it on one side only would shift every later
			// byte by two.
			serializer.getStructureSerializer<PvpActionStructure, PvpActionStructure>().serializeStructure(self.actionStructure, stream);

			int _commandEndOffset = stream.writerIndex();
			// For a structure holding 4 actions (1 + 2 + 4 = 7 bytes), the length is 8 + 2 + 7 =
			// 17.
			int _commandLength = _commandEndOffset - _commandStartOffset - 7;
			stream.markWriterIndex();
			stream.writerIndex(_commandStartOffset);
			BinaryCommandHeaderUtils.writeHeader(stream, 1007, _commandLength);
			// Restores the writer to the end of the nested structure after the header is written.
			stream.resetWriterIndex();
		}
		public object deserializeCommand(ChannelBuffer stream, short commandId, int length) {
			PvpAction self = new PvpAction();			

			stream.markReaderIndex();
			try {
				// deserialize parameter 'battleId'					
				self.battleId = stream.readLong();
				// deserialize parameter 'actionStructure'					
				stream.readShort();
				// If the nested deserializer returns null, that null is stored and the command is
				// still returned.
				self.actionStructure = (PvpActionStructure)this.serializer.getStructureSerializer<PvpActionStructure, PvpActionStructure>().deserializeStructureAndConvert(stream);					
				return self;
			}
			catch (System.Exception error) {
				// Any exception here is logged with the partial command, and the method returns
				// null.
				logger.error("in deserialization: " + error.ToString(), error);
				logger.error("self: " + self.ToString());
			}
			return null;
		}
		
	}
}
