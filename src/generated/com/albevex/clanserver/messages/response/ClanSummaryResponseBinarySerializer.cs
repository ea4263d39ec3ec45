/*
 * Turns a ClanSummaryResponse into bytes and back. After the service result it writes a short
 * marker and then the ClanTO through the structure serializer that the shared BinarySerializer
 * supplies. It then rewinds to write the header with command id 17112 and the full payload length,
 * nested clan included.
 */
namespace generated.com.albevex.clanserver.messages.response {
	using System;
	using Albevex.Ported.Netty;
	using Albevex.Serialization;
	
	public class ClanSummaryResponseBinarySerializer : ICommandSerializer {
		private Albevex.Common.Logger logger = null;
		private BinarySerializer serializer = null;
		
		public ClanSummaryResponseBinarySerializer(Albevex.Common.Logger logger, BinarySerializer serializer) {
			this.logger = logger;
			this.serializer = serializer;
		}
		
		public void serializeCommand(Object objSelf, ChannelBuffer stream) {
			ClanSummaryResponse self = (ClanSummaryResponse) objSelf;
			int offset = stream.writerIndex();
			stream.ensureWritableBytes(7);
			stream.writerIndex(offset + 7);
			stream.writeShort(self.serviceResult);
			// A short 1 goes before the nested ClanTO on every write. The reader drops it with a
			// bare readShort, so both sides must keep it to stay aligned.
			stream.writeShort(1);
			serializer.getStructureSerializer<generated.com.albevex.clanserver.messages.structures.ClanTO, generated.com.albevex.clanserver.messages.structures.ClanTO>().serializeStructure(self.clan, stream);
			{
				// The length covers the 2-byte result, the 2-byte marker and however many bytes
				// the ClanTO serializer wrote.
				int length = stream.writerIndex() - offset - 7;
				stream.markWriterIndex();
				stream.writerIndex(offset);
				BinaryCommandHeaderUtils.writeHeader(stream, 17112, length);
				stream.resetWriterIndex();
			}
		}
		
		public Object deserializeCommand(ChannelBuffer stream, short commandId, int length) {
			ClanSummaryResponse self = new ClanSummaryResponse();
			stream.markReaderIndex();
			try {
				short serviceResult = stream.readShort();
				self.serviceResult = serviceResult;
				// Skips the marker written before the ClanTO.
				stream.readShort();
				// The structure serializer returns an object, which is cast back to ClanTO.
				self.clan = (generated.com.albevex.clanserver.messages.structures.ClanTO) serializer.getStructureSerializer<generated.com.albevex.clanserver.messages.structures.ClanTO, generated.com.albevex.clanserver.messages.structures.ClanTO>().deserializeStructureAndConvert(stream);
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
