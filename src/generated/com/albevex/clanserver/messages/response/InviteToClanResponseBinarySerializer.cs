/*
 * Turns an InviteToClanResponse into bytes and back. After a 7-byte header slot it writes the
 * service result, the interopCode int and a counted list of InviteTO. Each invite is prefixed by a
 * short marker and encoded by the structure serializer from the shared BinarySerializer. Finally
 * it rewinds to write the header with command id 17102 and the payload length.
 */
namespace generated.com.albevex.clanserver.messages.response {
	using System;
	using Albevex.Ported.Netty;
	using Albevex.Serialization;
	
	public class InviteToClanResponseBinarySerializer : ICommandSerializer {
		private Albevex.Common.Logger logger = null;
		private BinarySerializer serializer = null;
		
		public InviteToClanResponseBinarySerializer(Albevex.Common.Logger logger, BinarySerializer serializer) {
			this.logger = logger;
			this.serializer = serializer;
		}
		
		public void serializeCommand(Object objSelf, ChannelBuffer stream) {
			InviteToClanResponse self = (InviteToClanResponse) objSelf;
			int offset = stream.writerIndex();
			stream.ensureWritableBytes(7);
			stream.writerIndex(offset + 7);
			stream.writeShort(self.serviceResult);
			stream.writeInt(self.interopCode);
			{
				// A null invites array counts as 0, so only the count short is written.
				int valuesCount = (self.invites != null) ? self.invites.Length : 0;
				// The count is written as a 16-bit short and read back unsigned, which gives 0 to
				// 65535.
				stream.writeShort((short)(valuesCount & 0xffff));
				if(valuesCount > 0) {
					for(int i = 0; i < valuesCount; i++) {
						generated.com.albevex.clanserver.messages.structures.InviteTO value = self.invites[i];
						// For 2 invites the layout is result (2), interopCode (4), count 2 (2),
						// then marker 1 and invite bytes twice. The reader skips each marker.
						stream.writeShort(1);
						serializer.getStructureSerializer<generated.com.albevex.clanserver.messages.structures.InviteTO, generated.com.albevex.clanserver.messages.structures.InviteTO>().serializeStructure(value, stream);
					}
				}
			}
			{
				// The length includes the count, the markers and every invite's structure bytes.
				int length = stream.writerIndex() - offset - 7;
				stream.markWriterIndex();
				stream.writerIndex(offset);
				BinaryCommandHeaderUtils.writeHeader(stream, 17102, length);
				stream.resetWriterIndex();
			}
		}
		
		public Object deserializeCommand(ChannelBuffer stream, short commandId, int length) {
			InviteToClanResponse self = new InviteToClanResponse();
			stream.markReaderIndex();
			try {
				short serviceResult = stream.readShort();
				self.serviceResult = serviceResult;
				self.interopCode = stream.readInt();
				{
					// A count of 0 gives an empty array rather than null.
					int arraySize = stream.readUnsignedShort();
					generated.com.albevex.clanserver.messages.structures.InviteTO[] invites = new generated.com.albevex.clanserver.messages.structures.InviteTO[arraySize];
					for(int i = 0; i < arraySize; i++) {
						// Discards the per-element marker before decoding the invite.
						stream.readShort();
						invites[i] = (generated.com.albevex.clanserver.messages.structures.InviteTO) serializer.getStructureSerializer<generated.com.albevex.clanserver.messages.structures.InviteTO, generated.com.albevex.clanserver.messages.structures.InviteTO>().deserializeStructureAndConvert(stream);
					}
					self.invites = invites;
				}
				return self;
			}
			catch(Exception ex) {
				logger.error("in deserialization: " + ex, ex);
				logger.error("self: " + self);
			}
			return null;
		}
	}
}
