/*
 * Replaces the contents of a battle deck with a byte deck id plus an array of DeckItem structures,
 * and provides the binary serializer for it. The array is sent as a 16-bit count, then for each
 * item a short marker of 1 followed by the bytes from the DeckItem structure serializer. Reading
 * takes the count as unsigned, then for each slot skips the marker and has the same structure
 * serializer rebuild the item. Each item's size is therefore set by that serializer, not by this
 * class.
 */
using System;
using Albevex.Serialization;
using Albevex.Common;
using Albevex.Ported.Netty;

namespace generated.com.albevex.orbix.messages.client
{
	public partial class ModifyBattleDeck : BasicCommand
	{
		public byte deckId;
		public generated.com.albevex.orbix.messages.structures.DeckItem[] deckItems;

		public ModifyBattleDeck(){}

		public byte getDeckId()
		{
			return deckId;
		}

		public void setDeckId(byte deckId)
		{
			this.deckId = deckId;
		}
		public generated.com.albevex.orbix.messages.structures.DeckItem[] getDeckItems()
		{
			return deckItems;
		}

		public void setDeckItems(generated.com.albevex.orbix.messages.structures.DeckItem[] deckItems)
		{
			this.deckItems = deckItems;
		}

		public override string ToString()
		{
			return "{\"COMMAND\": \"ModifyBattleDeck\", "
				+ "\"deckId\": " + deckId + ", "
				+ "\"deckItems\": " + BinarySerializeUtils.arrayToString(deckItems)
				+ "}";
		}
	}

	public partial class ModifyBattleDeckBinarySerializer: ICommandSerializer
	{
		private Logger logger;
		private BinarySerializer serializer;
		public ModifyBattleDeckBinarySerializer(Logger logger, BinarySerializer serializer)
		{
			this.logger = logger;
			this.serializer = serializer;
		}
		public void serializeCommand(System.Object objSelf, ChannelBuffer stream)
		{
			ModifyBattleDeck self = (ModifyBattleDeck) objSelf;
			int commandBodyStartingWriterIndex = stream.writerIndex();
			int commandBodyReservedLength = 7;//Writing header
			stream.ensureWritableBytes(commandBodyReservedLength);
			stream.writerIndex(commandBodyStartingWriterIndex + commandBodyReservedLength);
			stream.writeByte(self.deckId);
			// A null array is sent as 0 items and read back as an empty array.
			int deckItemsLength = (self.deckItems != null) ? self.deckItems.Length : 0;
			// Masked to 16 bits; the reader's readUnsignedShort restores counts up to 65535.
			stream.writeShort((short)(deckItemsLength & 0xFFFF));
			if(deckItemsLength > 0)
			{
				for(int i = 0; i < deckItemsLength; i++)
				{
					generated.com.albevex.orbix.messages.structures.DeckItem _el = self.deckItems[i];
					// The marker is written for every element, whatever the element's value.
					stream.writeShort(1);
					serializer.getStructureSerializer<generated.com.albevex.orbix.messages.structures.DeckItem,generated.com.albevex.orbix.messages.structures.DeckItem>().serializeStructure(_el, stream);
				}
			}
			// calculating byte length
			int commandBodyLength = stream.writerIndex() - commandBodyStartingWriterIndex - commandBodyReservedLength;
			stream.markWriterIndex();
			stream.writerIndex(commandBodyStartingWriterIndex);
			BinaryCommandHeaderUtils.writeHeader(stream, 15, commandBodyLength);
			stream.resetWriterIndex();
		}
		public System.Object deserializeCommand(ChannelBuffer stream, short commandId, int length)
		{
			ModifyBattleDeck result = new ModifyBattleDeck();
			stream.markReaderIndex();
			try
			{
				byte deckId = stream.readByte();
				result.deckId = deckId;
				int deckItemsLength = stream.readUnsignedShort();
				// The array is sized from the count before any item is read; a count of 3
				// allocates three slots and then runs three marker-plus-structure reads.
				generated.com.albevex.orbix.messages.structures.DeckItem[] deckItems = new generated.com.albevex.orbix.messages.structures.DeckItem[deckItemsLength];
				for(int i = 0; i < deckItemsLength; i++)
				{
					// Discards the per-item marker written as 1 above.
					stream.readShort();
					deckItems[i] = (generated.com.albevex.orbix.messages.structures.DeckItem)serializer.getStructureSerializer<generated.com.albevex.orbix.messages.structures.DeckItem,generated.com.albevex.orbix.messages.structures.DeckItem>().deserializeStructureAndConvert(stream);
				}
				result.deckItems = deckItems;
				return result;
			}
			catch(Exception e)
			{
				// A failure on any item ends the whole read: it is logged with the partly filled
				// command, and null is returned.
				logger.error("in deserialization: " + e.ToString(), e);
				logger.error("self: " + result);
			}
			return null;
		}
	}
}
