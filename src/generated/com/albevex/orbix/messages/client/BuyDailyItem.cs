/*
 * Sends a daily shop purchase to the server as a body of three ints and reads it back in the same
 * order. The serializer first skips a 7-byte header slot and writes the body. It then goes back to
 * fill the header with command id 136 and the body length, and moves the writer index back to the
 * end of the body.
 */
using System;
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;

namespace generated.com.albevex.orbix.messages.client
{
	/// <summary>
	/// Buys one daily shop offer, command id 136: the resource offer, or a card as type * 10000 + id.
	/// Answered by BuyDailyItemResponse.
	/// </summary>
	public class BuyDailyItem : BasicCommand
	{
		public int resource;
		public int commonCard;
		public int rareCard;

		public override string ToString()
		{
			return "{\"COMMAND\": \"BuyDailyItem\", \"resource\": " + resource + ", \"commonCard\": " + commonCard + ", \"rareCard\": " + rareCard + "}";
		}
	}

	public class BuyDailyItemBinarySerializer : ICommandSerializer, ISerializer
	{
		private Logger logger;
		private BinarySerializer serializer;

		public BuyDailyItemBinarySerializer(Logger logger, BinarySerializer serializer)
		{
			this.logger = logger;
			this.serializer = serializer;
		}

		/// <summary>
		/// The body is always 12 bytes (three 4-byte ints), so the header gets 136 and 12.
		/// </summary>
		public void serializeCommand(object objSelf, ChannelBuffer stream)
		{
			BuyDailyItem self = (BuyDailyItem)objSelf;
			int start = stream.writerIndex();
			stream.ensureWritableBytes(7);
			stream.writerIndex(start + 7);
			stream.writeInt(self.resource);
			stream.writeInt(self.commonCard);
			stream.writeInt(self.rareCard);
			int length = stream.writerIndex() - start - 7;
			stream.markWriterIndex();
			stream.writerIndex(start);
			BinaryCommandHeaderUtils.writeHeader(stream, 136, length);
			stream.resetWriterIndex();
		}

		public object deserializeCommand(ChannelBuffer stream, short commandId, int length)
		{
			BuyDailyItem self = new BuyDailyItem();
			stream.markReaderIndex();
			try
			{
				// Fields are read in the order they were written. On any exception, the error and
				// the partly filled command are logged and null is returned.
				self.resource = stream.readInt();
				self.commonCard = stream.readInt();
				self.rareCard = stream.readInt();
				return self;
			}
			catch (Exception e)
			{
				logger.error("in deserialization: " + e.ToString(), e);
				logger.error("self: " + self);
			}
			return null;
		}
	}
}
