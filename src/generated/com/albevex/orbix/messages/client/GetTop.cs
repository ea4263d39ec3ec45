/*
 * Wraps one boolean flag as a client command and encodes it as a single body byte behind a 7-byte
 * header slot. The serializer writes the header last by rewinding the writer index, then moves the
 * index back to the end of the body.
 */
using System;
using Albevex.Serialization;
using Albevex.Common;
using Albevex.Ported.Netty;

namespace generated.com.albevex.orbix.messages.client
{
	public partial class GetTop : BasicCommand
	{
		public bool global;

		public GetTop(){}

		public bool isGlobal()
		{
			return global;
		}

		public void setGlobal(bool global)
		{
			this.global = global;
		}

		public override string ToString()
		{
			return "{\"COMMAND\": \"GetTop\", "
				+ "\"global\": " + global
				+ "}";
		}
	}

	public partial class GetTopBinarySerializer: ICommandSerializer
	{
		private Logger logger;
		private BinarySerializer serializer;
		public GetTopBinarySerializer(Logger logger, BinarySerializer serializer)
		{
			this.logger = logger;
			this.serializer = serializer;
		}
		public void serializeCommand(System.Object objSelf, ChannelBuffer stream)
		{
			GetTop self = (GetTop) objSelf;
			int commandBodyStartingWriterIndex = stream.writerIndex();
			int commandBodyReservedLength = 7;//Writing header
			stream.ensureWritableBytes(commandBodyReservedLength);
			stream.writerIndex(commandBodyStartingWriterIndex + commandBodyReservedLength);
			// True is sent as 0xFF and false as 0x00, so the body is always 1 byte.
			stream.writeByte(self.global ? (byte) 0xFF : (byte) 0x00);
			// calculating byte length
			int commandBodyLength = stream.writerIndex() - commandBodyStartingWriterIndex - commandBodyReservedLength;
			stream.markWriterIndex();
			stream.writerIndex(commandBodyStartingWriterIndex);
			BinaryCommandHeaderUtils.writeHeader(stream, 34, commandBodyLength);
			stream.resetWriterIndex();
		}
		public System.Object deserializeCommand(ChannelBuffer stream, short commandId, int length)
		{
			GetTop result = new GetTop();
			stream.markReaderIndex();
			try
			{
				// Any nonzero byte counts as true, so 0x01 also reads as true.
				bool global = stream.readByte() == 0 ? false : true;
				result.global = global;
				return result;
			}
			catch(Exception e)
			{
				// If the byte cannot be read, the error is logged and null is returned instead of
				// a command.
				logger.error("in deserialization: " + e.ToString(), e);
				logger.error("self: " + result);
			}
			return null;
		}
	}
}
