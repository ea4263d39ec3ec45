/*
 * Converts PauseBattle to and from the stream as command 1029. The body is one 8-byte long, placed
 * after 7 reserved header bytes that are filled in once the body is written. Reading starts at the
 * body and returns null on failure.
 */
using System;
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;

namespace generated.com.albevex.pvp.messages.battle.client
{
	public class PauseBattleBinarySerializer : ICommandSerializer {

		private Logger logger;
		private BinarySerializer serializer;

		public PauseBattleBinarySerializer(Logger logger, BinarySerializer serializer) {
			this.logger = logger;
			this.serializer = serializer;
		}

		/*
			Command: PauseBattle (id=1029)
			Package: generated.com.albevex.pvp.messages.battle.client
		*/
		public void serializeCommand(object objSelf, ChannelBuffer stream) {
			PauseBattle self = (PauseBattle)objSelf;

			int _commandStartOffset = stream.writerIndex();
			stream.ensureWritableBytes(7);
			// Leaves the 7 header bytes reserved; they are written only after the body.
			stream.writerIndex(_commandStartOffset + 7);

			// serialize parameter 'battleId'
			stream.writeLong(self.battleId);

			int _commandEndOffset = stream.writerIndex();
			// The body is one long, so this length is always 8 and the whole command spans 15
			// bytes from the start.
			int _commandLength = _commandEndOffset - _commandStartOffset - 7;
			stream.markWriterIndex();
			// Writes the header over the reserved bytes, then resets to the mark so the writer
			// ends after the battle id.
			stream.writerIndex(_commandStartOffset);
			BinaryCommandHeaderUtils.writeHeader(stream, 1029, _commandLength);
			stream.resetWriterIndex();
		}
		public object deserializeCommand(ChannelBuffer stream, short commandId, int length) {
			PauseBattle self = new PauseBattle();			

			stream.markReaderIndex();
			try {
				// deserialize parameter 'battleId'					
				self.battleId = stream.readLong();
				return self;
			}
			catch (System.Exception error) {
				// A short stream makes readLong throw; the error is logged and null is returned.
				logger.error("in deserialization: " + error.ToString(), error);
				logger.error("self: " + self.ToString());
			}
			return null;
		}
		
	}
}
