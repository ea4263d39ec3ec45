/*
 * Carries the server's answer to a daily purchase, command 10136: a short status, the errors
 * string, the three offer ints and the credited count. Serializing reserves 7 header bytes and
 * writes the body. It then rewinds to write the header with the measured body length and returns
 * the writer index to the end of the body. Deserializing reads the fields in exactly this order;
 * an exception is logged and turns into null.
 */
using System;
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;

namespace generated.com.albevex.orbix.messages.server
{
	/// <summary>
	/// Reply to BuyDailyItem, command id 10136: status, errors, the bought offer as sent and the
	/// count credited.
	/// </summary>
	public class BuyDailyItemResponse : BasicCommand
	{
		/// <summary>
		/// 0 (CommonServerResponseStatus.STATUS_OK) means success; any other value is an error
		/// code.
		/// </summary>
		public short status;
		public string errors;
		public int resource;
		public int commonCard;
		public int rareCard;
		public int itemCount;

		public override string ToString()
		{
			return "{\"COMMAND\": \"BuyDailyItemResponse\", \"status\": " + BinarySerializeUtils.toString((object)status) +
				", \"errors\": " + BinarySerializeUtils.toString(errors) + ", \"resource\": " + resource +
				", \"commonCard\": " + commonCard + ", \"rareCard\": " + rareCard + ", \"itemCount\": " + itemCount + "}";
		}
	}

	public class BuyDailyItemResponseBinarySerializer : ICommandSerializer, ISerializer
	{
		private Logger logger;
		private BinarySerializer serializer;

		public BuyDailyItemResponseBinarySerializer(Logger logger, BinarySerializer serializer)
		{
			this.logger = logger;
			this.serializer = serializer;
		}

		public void serializeCommand(object objSelf, ChannelBuffer stream)
		{
			// The body length is 2 bytes for the status, plus writeUTF's size for errors, plus 16
			// bytes for the four ints.
			BuyDailyItemResponse self = (BuyDailyItemResponse)objSelf;
			int start = stream.writerIndex();
			stream.ensureWritableBytes(7);
			stream.writerIndex(start + 7);
			stream.writeShort(self.status);
			BinarySerializeUtils.writeUTF(stream, self.errors);
			stream.writeInt(self.resource);
			stream.writeInt(self.commonCard);
			stream.writeInt(self.rareCard);
			stream.writeInt(self.itemCount);
			int length = stream.writerIndex() - start - 7;
			stream.markWriterIndex();
			stream.writerIndex(start);
			BinaryCommandHeaderUtils.writeHeader(stream, 10136, length);
			stream.resetWriterIndex();
		}

		public object deserializeCommand(ChannelBuffer stream, short commandId, int length)
		{
			BuyDailyItemResponse self = new BuyDailyItemResponse();
			stream.markReaderIndex();
			try
			{
				self.status = stream.readShort();
				self.errors = BinarySerializeUtils.readUTF(stream);
				self.resource = stream.readInt();
				self.commonCard = stream.readInt();
				self.rareCard = stream.readInt();
				self.itemCount = stream.readInt();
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
