/*
 * Holds a request for one page of a friend list, identified by a 16-bit social network code and an
 * int page index, together with its binary serializer. The body is a short followed by an int, 6
 * bytes in all. It sits after a 7-byte slot that is filled with the header once the body length is
 * known. Reading follows the same order; if a read fails, the error is logged and the result is
 * null.
 */
using System;
using Albevex.Serialization;
using Albevex.Common;
using Albevex.Ported.Netty;

namespace generated.com.albevex.orbix.messages.client
{
	public partial class GetFriendListPage : BasicCommand
	{
		public short socialNet;
		public int pageIndex;

		public GetFriendListPage(){}

		public short getSocialNet()
		{
			return socialNet;
		}

		public void setSocialNet(short socialNet)
		{
			this.socialNet = socialNet;
		}
		public int getPageIndex()
		{
			return pageIndex;
		}

		public void setPageIndex(int pageIndex)
		{
			this.pageIndex = pageIndex;
		}

		public override string ToString()
		{
			return "{\"COMMAND\": \"GetFriendListPage\", "
				+ "\"socialNet\": " + BinarySerializeUtils.toString(socialNet) + ", "
				+ "\"pageIndex\": " + pageIndex
				+ "}";
		}
	}

	public partial class GetFriendListPageBinarySerializer: ICommandSerializer
	{
		private Logger logger;
		private BinarySerializer serializer;
		public GetFriendListPageBinarySerializer(Logger logger, BinarySerializer serializer)
		{
			this.logger = logger;
			this.serializer = serializer;
		}
		public void serializeCommand(System.Object objSelf, ChannelBuffer stream)
		{
			GetFriendListPage self = (GetFriendListPage) objSelf;
			int commandBodyStartingWriterIndex = stream.writerIndex();
			int commandBodyReservedLength = 7;//Writing header
			stream.ensureWritableBytes(commandBodyReservedLength);
			stream.writerIndex(commandBodyStartingWriterIndex + commandBodyReservedLength);
			// This order must match deserializeCommand: the short first, then the int.
			stream.writeShort(self.socialNet);
			stream.writeInt(self.pageIndex);
			// calculating byte length
			int commandBodyLength = stream.writerIndex() - commandBodyStartingWriterIndex - commandBodyReservedLength;
			// Example: starting at writer index 10, the body fills indexes 17 to 22, so the length
			// is 23 - 10 - 7 = 6.
			stream.markWriterIndex();
			stream.writerIndex(commandBodyStartingWriterIndex);
			BinaryCommandHeaderUtils.writeHeader(stream, 119, commandBodyLength);
			stream.resetWriterIndex();
		}
		public System.Object deserializeCommand(ChannelBuffer stream, short commandId, int length)
		{
			GetFriendListPage result = new GetFriendListPage();
			stream.markReaderIndex();
			try
			{
				short socialNet = stream.readShort();
				result.socialNet = socialNet;
				int pageIndex = stream.readInt();
				result.pageIndex = pageIndex;
				return result;
			}
			catch(Exception e)
			{
				// A failed read is logged with the partly filled command, and null is returned.
				logger.error("in deserialization: " + e.ToString(), e);
				logger.error("self: " + result);
			}
			return null;
		}
	}
}
