/*
 * Writes and reads PvpLoginError as command 2004, whose payload is only the 16-bit error code.
 * serializeCommand reserves a 7-byte header slot and writes the code. It then fills the header in
 * place and moves the writer back to the end of the payload.
 */
using System;
using Albevex.Common;

using Albevex.Ported.Netty;

using Albevex.Serialization;


namespace generated.com.albevex.pvp.messages.handshake.server
{
	
	
	
	
	
	public class PvpLoginErrorBinarySerializer : ICommandSerializer {
		private Logger logger;
		
		private BinarySerializer serializer;
		
		
		
		public PvpLoginErrorBinarySerializer(Logger logger, BinarySerializer serializer) {
			this.logger = logger;
			this.serializer = serializer;
		}

		// serializes command command
		public void serializeCommand(object objSelf, ChannelBuffer stream) {
			generated.com.albevex.pvp.messages.handshake.server.PvpLoginError self = ((generated.com.albevex.pvp.messages.handshake.server.PvpLoginError)(objSelf));
			int markerIndex = stream.writerIndex();
			stream.ensureWritableBytes(7);
			stream.writerIndex((markerIndex + 7));
			stream.writeShort(self.error);
			// Always 2 here, the size of the error code.
			int length = ((stream.writerIndex() - markerIndex) 
						- 7);
			stream.markWriterIndex();
			stream.writerIndex(markerIndex);
			// The header is written over the reserved 7 bytes, after which resetWriterIndex
			// returns to the payload end.
			BinaryCommandHeaderUtils.writeHeader(stream, 2004, length);
			stream.resetWriterIndex();
		}
		
		
		// deserializes command
		public object deserializeCommand(ChannelBuffer stream, short commandId, int length) {
			generated.com.albevex.pvp.messages.handshake.server.PvpLoginError self = new generated.com.albevex.pvp.messages.handshake.server.PvpLoginError();
			stream.markReaderIndex();
			try {
				short tmp_error = stream.readShort();
				self.error = tmp_error;
				return self;
			}
			catch (System.Exception err) {
				// On any read failure the error is logged with the partly filled object, and null
				// is returned instead of an exception.
				logger.error(("in deserialization: " + err.ToString()), err);
				logger.error(("self: " + self));
			}
			return null;
		}
	}
}
