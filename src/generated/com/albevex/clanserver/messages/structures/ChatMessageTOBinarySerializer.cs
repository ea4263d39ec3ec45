/*
 * Writes and reads a ChatMessageTO as a nested structure. It writes no header or length of its
 * own, so the caller decides where the structure begins in the stream. The fields go out in
 * declaration order, with ints and shorts as fixed-width values and the three strings through
 * BinarySerializeUtils.writeUTF and readUTF. deserializeStructure mirrors that order. If any read
 * throws, it logs the error and the partial object and returns null.
 * deserializeStructureAndConvert just casts the result of deserializeStructure.
 */
using System;
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;

namespace generated.com.albevex.clanserver.messages.structures
{
	public class ChatMessageTOBinarySerializer : IStructureSerializer
	{
		private Logger logger;
		private BinarySerializer serializer;
	
		public ChatMessageTOBinarySerializer (Logger logger, BinarySerializer serializer)
		{
			this.logger = logger;
			this.serializer = serializer;
		}
	
		public void serializeStructure (object objSelf, ChannelBuffer stream)
		{
			ChatMessageTO self = (ChatMessageTO)objSelf;
			stream.writeShort(self.actionCode);
			stream.writeInt(self.logDate);
			stream.writeInt(self.publisherProfileId);
	        // Strings are interleaved with the fixed fields, so the reader must call readUTF at
	        // exactly these points.
	        BinarySerializeUtils.writeUTF(stream, self.publisherName);
			stream.writeInt(self.memberProfileId);
	        BinarySerializeUtils.writeUTF(stream, self.memberName);
	        BinarySerializeUtils.writeUTF(stream, self.parameters);
			stream.writeByte(self.leagueRank);
		}
	
		public object deserializeStructure(ChannelBuffer stream)
		{
			ChatMessageTO self = new ChatMessageTO();
			try
			{
	            short actionCode = stream.readShort();
	            self.actionCode = actionCode;
	            int logDate = stream.readInt();
	            self.logDate = logDate;
	            int publisherProfileId = stream.readInt();
	            self.publisherProfileId = publisherProfileId;
	            string publisherName = BinarySerializeUtils.readUTF(stream);
	            self.publisherName = publisherName;
	            int memberProfileId = stream.readInt();
	            self.memberProfileId = memberProfileId;
	            string memberName = BinarySerializeUtils.readUTF(stream);
	            self.memberName = memberName;
	            string parameters = BinarySerializeUtils.readUTF(stream);
	            self.parameters = parameters;
	            // The league rank is read last, after the three strings, matching
	            // serializeStructure.
	            byte leagueRank = stream.readByte();
	            self.leagueRank = leagueRank;
	            return self;
			}
			catch (Exception e)
			{
				logger.error("in deserialization: " + e.ToString(), e);
				logger.error("self: " + self);
			}
			return null;
		}
	
		public object deserializeStructureAndConvert(ChannelBuffer stream)
		{
			// A null result from a failed read passes through the cast as null.
			return (ChatMessageTO)deserializeStructure(stream);
		}
	}

}
