/*
 * Asks to open a chest by its int index. The serializer writes that index as the whole 4-byte body
 * behind a 7-byte header slot and reads it back the same way. A failed read is logged together
 * with the command's JSON-like dump and produces null.
 */
using System;
using Albevex.Serialization;
using Albevex.Common;
using Albevex.Ported.Netty;

namespace generated.com.albevex.orbix.messages.client
{
	public partial class OpenChest : BasicCommand
	{
		public int chestIndex;

		public OpenChest(){}

		public int getChestIndex()
		{
			return chestIndex;
		}

		public void setChestIndex(int chestIndex)
		{
			this.chestIndex = chestIndex;
		}

		public override string ToString()
		{
			return "{\"COMMAND\": \"OpenChest\", "
				+ "\"chestIndex\": " + chestIndex
				+ "}";
		}
	}

	public partial class OpenChestBinarySerializer: ICommandSerializer
	{
		private Logger logger;
		private BinarySerializer serializer;
		public OpenChestBinarySerializer(Logger logger, BinarySerializer serializer)
		{
			this.logger = logger;
			this.serializer = serializer;
		}
		public void serializeCommand(System.Object objSelf, ChannelBuffer stream)
		{
			OpenChest self = (OpenChest) objSelf;
			int commandBodyStartingWriterIndex = stream.writerIndex();
			int commandBodyReservedLength = 7;//Writing header
			stream.ensureWritableBytes(commandBodyReservedLength);
			stream.writerIndex(commandBodyStartingWriterIndex + commandBodyReservedLength);
			// The body length is therefore 4, and writeHeader receives it along with 123.
			stream.writeInt(self.chestIndex);
			// calculating byte length
			int commandBodyLength = stream.writerIndex() - commandBodyStartingWriterIndex - commandBodyReservedLength;
			// The end of the body is saved before rewinding to the header slot, then restored, so
			// later writes go after this command.
			stream.markWriterIndex();
			stream.writerIndex(commandBodyStartingWriterIndex);
			BinaryCommandHeaderUtils.writeHeader(stream, 123, commandBodyLength);
			stream.resetWriterIndex();
		}
		public System.Object deserializeCommand(ChannelBuffer stream, short commandId, int length)
		{
			OpenChest result = new OpenChest();
			stream.markReaderIndex();
			try
			{
				int chestIndex = stream.readInt();
				result.chestIndex = chestIndex;
				return result;
			}
			catch(Exception e)
			{
				// If the int cannot be read, the error is logged and the caller gets null.
				logger.error("in deserialization: " + e.ToString(), e);
				logger.error("self: " + result);
			}
			return null;
		}
	}
}
