/*
 * Converts ResumeBattle to and from the stream as command 1030. The body is a single 8-byte battle
 * id, written after 7 reserved header bytes that are filled in once the body is done. Reading
 * begins at the body and yields null if it fails.
 */
using System;
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;

namespace generated.com.albevex.pvp.messages.battle.client
{
	public class ResumeBattleBinarySerializer : ICommandSerializer {

		private Logger logger;
		private BinarySerializer serializer;

		public ResumeBattleBinarySerializer(Logger logger, BinarySerializer serializer) {
			this.logger = logger;
			this.serializer = serializer;
		}

		/*
			Command: ResumeBattle (id=1030)
			Package: generated.com.albevex.pvp.messages.battle.client
		*/
		public void serializeCommand(object objSelf, ChannelBuffer stream) {
			ResumeBattle self = (ResumeBattle)objSelf;

			int _commandStartOffset = stream.writerIndex();
			stream.ensureWritableBytes(7);
			// Reserves the 7 header bytes before the body is written.
			stream.writerIndex(_commandStartOffset + 7);

			// serialize parameter 'battleId'
			stream.writeLong(self.battleId);

			int _commandEndOffset = stream.writerIndex();
			// The body is one long, so this length is always 8.
			int _commandLength = _commandEndOffset - _commandStartOffset - 7;
			stream.markWriterIndex();
			// Writes the header at the start, then resets so the writer ends after the battle id.
			stream.writerIndex(_commandStartOffset);
			BinaryCommandHeaderUtils.writeHeader(stream, 1030, _commandLength);
			stream.resetWriterIndex();
		}
		public object deserializeCommand(ChannelBuffer stream, short commandId, int length) {
			ResumeBattle self = new ResumeBattle();			

			stream.markReaderIndex();
			try {
				// deserialize parameter 'battleId'					
				self.battleId = stream.readLong();
				return self;
			}
			catch (System.Exception error) {
				// If fewer than 8 bytes remain, readLong throws; the error is logged and null is
				// returned.
				logger.error("in deserialization: " + error.ToString(), error);
				logger.error("self: " + self.ToString());
			}
			return null;
		}
		
	}
}
