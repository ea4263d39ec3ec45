/*
 * Turns an EnterAccount into bytes and back. Field order on the wire: service result, session key
 * as UTF, a marker and the ClanTO, a counted list of ChatMessageTO, a counted list of NewsTO, then
 * troopsRequestTime. Nested values go through structure serializers from the shared
 * BinarySerializer. After the payload it rewinds to write the header with command id 17001 and the
 * total payload length. deserializeCommand must read in exactly the same order.
 */
namespace generated.com.albevex.clanserver.messages.response {
	using System;
	using Albevex.Ported.Netty;
	using Albevex.Serialization;
	
	public class EnterAccountBinarySerializer : ICommandSerializer {
		private Albevex.Common.Logger logger = null;
		private BinarySerializer serializer = null;
		
		public EnterAccountBinarySerializer(Albevex.Common.Logger logger, BinarySerializer serializer) {
			this.logger = logger;
			this.serializer = serializer;
		}
		
		public void serializeCommand(Object objSelf, ChannelBuffer stream) {
			EnterAccount self = (EnterAccount) objSelf;
			int offset = stream.writerIndex();
			stream.ensureWritableBytes(7);
			stream.writerIndex(offset + 7);
			stream.writeShort(self.serviceResult);
			// Session key is written by BinarySerializeUtils.writeUTF and read back with readUTF.
			BinarySerializeUtils.writeUTF(stream, self.sessionKey);
			// A short 1 goes before the clan. The reader discards it, but it must stay for
			// alignment.
			stream.writeShort(1);
			serializer.getStructureSerializer<generated.com.albevex.clanserver.messages.structures.ClanTO, generated.com.albevex.clanserver.messages.structures.ClanTO>().serializeStructure(self.clan, stream);
			{
				// A null chat array counts as 0 elements, so only the count is written.
				int valuesCount = (self.chat != null) ? self.chat.Length : 0;
				// The count is written as a 16-bit short. The reader takes it back unsigned, so
				// counts from 0 to 65535 round-trip.
				stream.writeShort((short)(valuesCount & 0xffff));
				if(valuesCount > 0) {
					for(int i = 0; i < valuesCount; i++) {
						generated.com.albevex.clanserver.messages.structures.ChatMessageTO value = self.chat[i];
						// Each element gets its own short 1 marker before its structure bytes. For
						// 3 messages this is count 3, then marker and message three times.
						stream.writeShort(1);
						serializer.getStructureSerializer<generated.com.albevex.clanserver.messages.structures.ChatMessageTO, generated.com.albevex.clanserver.messages.structures.ChatMessageTO>().serializeStructure(value, stream);
					}
				}
			}
			{
				int valuesCount = (self.newsBoard != null) ? self.newsBoard.Length : 0;
				// The news board uses the same count-then-marked-elements layout as chat.
				stream.writeShort((short)(valuesCount & 0xffff));
				if(valuesCount > 0) {
					for(int i = 0; i < valuesCount; i++) {
						generated.com.albevex.clanserver.messages.structures.NewsTO value = self.newsBoard[i];
						stream.writeShort(1);
						serializer.getStructureSerializer<generated.com.albevex.clanserver.messages.structures.NewsTO, generated.com.albevex.clanserver.messages.structures.NewsTO>().serializeStructure(value, stream);
					}
				}
			}
			// troopsRequestTime comes last, after both lists.
			stream.writeInt(self.troopsRequestTime);
			{
				// The length covers every byte after the reserved header, including the UTF key
				// and all nested structures.
				int length = stream.writerIndex() - offset - 7;
				stream.markWriterIndex();
				stream.writerIndex(offset);
				BinaryCommandHeaderUtils.writeHeader(stream, 17001, length);
				stream.resetWriterIndex();
			}
		}
		
		public Object deserializeCommand(ChannelBuffer stream, short commandId, int length) {
			EnterAccount self = new EnterAccount();
			stream.markReaderIndex();
			try {
				short serviceResult = stream.readShort();
				self.serviceResult = serviceResult;
				self.sessionKey = BinarySerializeUtils.readUTF(stream);
				// Drops the marker before the clan.
				stream.readShort();
				self.clan = (generated.com.albevex.clanserver.messages.structures.ClanTO) serializer.getStructureSerializer<generated.com.albevex.clanserver.messages.structures.ClanTO, generated.com.albevex.clanserver.messages.structures.ClanTO>().deserializeStructureAndConvert(stream);
				{
					// Unsigned read gives 0 to 65535. A count of 0 yields an empty array, not
					// null.
					int arraySize = stream.readUnsignedShort();
					generated.com.albevex.clanserver.messages.structures.ChatMessageTO[] chat = new generated.com.albevex.clanserver.messages.structures.ChatMessageTO[arraySize];
					for(int i = 0; i < arraySize; i++) {
						// Drops each element's marker before decoding it.
						stream.readShort();
						chat[i] = (generated.com.albevex.clanserver.messages.structures.ChatMessageTO) serializer.getStructureSerializer<generated.com.albevex.clanserver.messages.structures.ChatMessageTO, generated.com.albevex.clanserver.messages.structures.ChatMessageTO>().deserializeStructureAndConvert(stream);
					}
					self.chat = chat;
				}
				{
					// Reads the news board with the same layout as chat.
					int arraySize = stream.readUnsignedShort();
					generated.com.albevex.clanserver.messages.structures.NewsTO[] newsBoard = new generated.com.albevex.clanserver.messages.structures.NewsTO[arraySize];
					for(int i = 0; i < arraySize; i++) {
						stream.readShort();
						newsBoard[i] = (generated.com.albevex.clanserver.messages.structures.NewsTO) serializer.getStructureSerializer<generated.com.albevex.clanserver.messages.structures.NewsTO, generated.com.albevex.clanserver.messages.structures.NewsTO>().deserializeStructureAndConvert(stream);
					}
					self.newsBoard = newsBoard;
				}
				// Read last to match the write order.
				self.troopsRequestTime = stream.readInt();
				return self;
			}
			catch(Exception ex) {
				// Any read failure logs the exception and the partial object, then returns null.
				logger.error("in deserialization: " + ex, ex);
				logger.error("self: " + self);
			}
			return null;
		}
	}
}
