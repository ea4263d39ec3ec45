/*
 * Converts a ListClansResponse to and from its binary command form on a ChannelBuffer.
 * serializeCommand reserves 7 bytes for a header, writes the service result and the clan list,
 * then goes back and writes the header with command id 17113 and the measured body length, and
 * finally returns the writer index to the end of the body. deserializeCommand reads the same
 * fields in the same order. Each clan is handled by the ClanTO structure serializer taken from the
 * shared BinarySerializer.
 */
using System;
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;

namespace generated.com.albevex.clanserver.messages.response
{
	public class ListClansResponseBinarySerializer : ICommandSerializer
	{
		private Logger logger;
		private BinarySerializer serializer;
	
		public ListClansResponseBinarySerializer (Logger logger, BinarySerializer serializer)
		{
			this.logger = logger;
			this.serializer = serializer;
		}
	
		public void serializeCommand (object objSelf, ChannelBuffer stream)
		{
			ListClansResponse self = (ListClansResponse)objSelf;
			// The start position is kept so the header can be written back over the reserved bytes
			// once the body length is known.
			int lengthIndex = stream.writerIndex();
			stream.ensureWritableBytes(7);
			stream.writerIndex(lengthIndex + 7);
			stream.writeShort(self.serviceResult);
			 // A null clan array is written as count 0, so it comes back from deserializeCommand
			 // as an empty array, not null.
			 int clansLength = (null == self.clans) ? 0 : self.clans.Length;
			 stream.writeShort((short) (clansLength & 0xFFFF) );
			 if (clansLength > 0)
			 {
				 for (int i = 0; i < clansLength; i++)
				 {
					 generated.com.albevex.clanserver.messages.structures.ClanTO elem = self.clans[i];
					 // Each element is preceded by a short 1, which deserializeCommand reads and
					 // discards before the structure.
					 stream.writeShort(1);
					 serializer.getStructureSerializer<generated.com.albevex.clanserver.messages.structures.ClanTO,generated.com.albevex.clanserver.messages.structures.ClanTO>().serializeStructure(elem, stream);
				 }
			 }
	
			// The body length leaves out the 7 header bytes. For example, a result with no clans
			// gives 2 + 2 = 4.
			int length = stream.writerIndex() - lengthIndex - 7;
			// The mark lets resetWriterIndex return to the end of the body after the header is
			// written at the start.
			stream.markWriterIndex();
			stream.writerIndex(lengthIndex);
			BinaryCommandHeaderUtils.writeHeader(stream, 17113, length);
			stream.resetWriterIndex();
		}
	
		public object deserializeCommand(ChannelBuffer stream, short commandId, int length)
		{
			ListClansResponse self = new ListClansResponse();
			stream.markReaderIndex();
			try
			{
	            short serviceResult = stream.readShort();
	            self.serviceResult = serviceResult;
	             // The count is read unsigned, so values from 0 to 65535 come back as written.
	             int clansLength = stream.readUnsignedShort();
	             generated.com.albevex.clanserver.messages.structures.ClanTO[] clansArray= new generated.com.albevex.clanserver.messages.structures.ClanTO[clansLength];
	             for (int i = 0; i < clansLength; i++)
	             {
	                  stream.readShort();
	                  clansArray[i] = (generated.com.albevex.clanserver.messages.structures.ClanTO)serializer.getStructureSerializer<generated.com.albevex.clanserver.messages.structures.ClanTO,generated.com.albevex.clanserver.messages.structures.ClanTO>().deserializeStructureAndConvert(stream);
	             }
	             self.clans = clansArray;
	            return self;
			}
			catch (Exception e)
			{
				// On any failed read, the error and the partly filled object are logged and null
				// is returned instead of throwing.
				logger.error("in deserialization: " + e.ToString(), e);
				logger.error("self: " + self);
			}
			return null;
		}
	}

}
