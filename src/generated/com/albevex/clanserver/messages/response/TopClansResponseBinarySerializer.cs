using System;
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;

namespace generated.com.albevex.clanserver.messages.response
{
	/// <summary>
	/// Writes and reads a TopClansResponse as a binary command with id 17117. serializeCommand
	/// reserves 7 bytes for the header and writes the service result. Next come the clan list, each
	/// entry delegated to the ClanTO structure serializer, then the old-places int list, five ints
	/// and a flag byte. It then goes back to write the header with the measured body length and
	/// restores the writer index to the end. deserializeCommand reads the same sequence. If any
	/// read throws, it logs the error and returns null.
	/// </summary>
	public class TopClansResponseBinarySerializer : ICommandSerializer
	{
		private Logger logger;
		private BinarySerializer serializer;
	
		public TopClansResponseBinarySerializer (Logger logger, BinarySerializer serializer)
		{
			this.logger = logger;
			this.serializer = serializer;
		}
	
		public void serializeCommand (object objSelf, ChannelBuffer stream)
		{
			TopClansResponse self = (TopClansResponse)objSelf;
			int lengthIndex = stream.writerIndex();
			stream.ensureWritableBytes(7);
			stream.writerIndex(lengthIndex + 7);
			stream.writeShort(self.serviceResult);
			 // A null array counts as 0, so only the count is written and the loop is skipped.
			 int clansLength = (null == self.clans) ? 0 : self.clans.Length;
			 stream.writeShort((short) (clansLength & 0xFFFF) );
			 if (clansLength > 0)
			 {
				 for (int i = 0; i < clansLength; i++)
				 {
					 generated.com.albevex.clanserver.messages.structures.ClanTO elem = self.clans[i];
					 // Each clan is preceded by a short 1, which deserializeCommand reads and
					 // throws away.
					 stream.writeShort(1);
					 serializer.getStructureSerializer<generated.com.albevex.clanserver.messages.structures.ClanTO,generated.com.albevex.clanserver.messages.structures.ClanTO>().serializeStructure(elem, stream);
				 }
			 }
	
			 // Unlike clans, the old places have no per-element marker: just the count and then
			 // raw ints.
			 int oldPlacesLength = (null == self.oldPlaces) ? 0 : self.oldPlaces.Length;
			 stream.writeShort((short) (oldPlacesLength & 0xFFFF) );
			 if (oldPlacesLength > 0)
			 {
				 for (int i = 0; i < oldPlacesLength; i++)
				 {
					 int elem = self.oldPlaces[i];
					 stream.writeInt(elem);
				 }
			 }
			stream.writeInt(self.rating);
			stream.writeInt(self.oldPlace);
			stream.writeInt(self.position);
			stream.writeInt(self.startSeasonDate);
			stream.writeInt(self.finishSeasonDate);
			// Booleans take one byte: 0xFF for true, 0x00 for false.
			stream.writeByte((byte) (self.closedSeasonAwardPresent ? 0xFF: 0x00));
	
			// Example: with both lists empty, the body is 2 + 2 + 2 + 5 * 4 + 1 = 27 bytes. Each
			// extra old place adds 4 bytes.
			int length = stream.writerIndex() - lengthIndex - 7;
			// The mark lets resetWriterIndex return to the end of the body after the header is
			// written at lengthIndex.
			stream.markWriterIndex();
			stream.writerIndex(lengthIndex);
			BinaryCommandHeaderUtils.writeHeader(stream, 17117, length);
			stream.resetWriterIndex();
		}
	
		public object deserializeCommand(ChannelBuffer stream, short commandId, int length)
		{
			TopClansResponse self = new TopClansResponse();
			stream.markReaderIndex();
			try
			{
	            short serviceResult = stream.readShort();
	            self.serviceResult = serviceResult;
	             // Counts are read unsigned, so they range from 0 to 65535.
	             int clansLength = stream.readUnsignedShort();
	             generated.com.albevex.clanserver.messages.structures.ClanTO[] clansArray= new generated.com.albevex.clanserver.messages.structures.ClanTO[clansLength];
	             for (int i = 0; i < clansLength; i++)
	             {
	                  // Skips the per-element short that serializeCommand writes before each clan.
	                  stream.readShort();
	                  clansArray[i] = (generated.com.albevex.clanserver.messages.structures.ClanTO)serializer.getStructureSerializer<generated.com.albevex.clanserver.messages.structures.ClanTO,generated.com.albevex.clanserver.messages.structures.ClanTO>().deserializeStructureAndConvert(stream);
	             }
	             self.clans = clansArray;
	             int oldPlacesLength = stream.readUnsignedShort();
	             int[] oldPlacesArray= new int[oldPlacesLength];
	             for (int i = 0; i < oldPlacesLength; i++)
	             {
	                    int oldPlacesElem = stream.readInt();
	                    oldPlacesArray[i] = oldPlacesElem;
	             }
	             self.oldPlaces = oldPlacesArray;
	            int rating = stream.readInt();
	            self.rating = rating;
	            int oldPlace = stream.readInt();
	            self.oldPlace = oldPlace;
	            int position = stream.readInt();
	            self.position = position;
	            int startSeasonDate = stream.readInt();
	            self.startSeasonDate = startSeasonDate;
	            int finishSeasonDate = stream.readInt();
	            self.finishSeasonDate = finishSeasonDate;
	            // Any nonzero byte reads as true, not only 0xFF.
	            bool closedSeasonAwardPresent = (stream.readByte() == (0x00)) ? false:true;
	            self.closedSeasonAwardPresent = closedSeasonAwardPresent;
	            return self;
			}
			catch (Exception e)
			{
				// The partly filled object is logged too, which shows how far the read got before
				// it failed.
				logger.error("in deserialization: " + e.ToString(), e);
				logger.error("self: " + self);
			}
			return null;
		}
	}

}
