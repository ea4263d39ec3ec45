/*
 * Writes and reads a RemoveObstacleResponse as a 7-byte header for command 10025 followed by a
 * two-field body: a short status, then errors in writeUTF form. serializeCommand writes the body
 * first and the header last, into space it reserved at the start. deserializeCommand expects the
 * reader to be at the body and reads the fields back in the same order.
 */
namespace generated.com.albevex.orbix.messages.server
{
	using System;
	using BinarySerializer = Albevex.Serialization.BinarySerializer;
	using Command = Albevex.Serialization.Command;
	using ICommandSerializer = Albevex.Serialization.ICommandSerializer;
	using ISerializer = Albevex.Serialization.ISerializer;
	using BinaryCommandHeaderUtils = Albevex.Serialization.BinaryCommandHeaderUtils;
	using BinarySerializeUtils = Albevex.Serialization.BinarySerializeUtils;
	using IRuntimeSerializer = Albevex.Serialization.IRuntimeSerializer;
	using IOUtils = Albevex.Common.IOUtils;
	using Logger = Albevex.Common.Logger;
	using AdaptMath = Albevex.Common.AdaptMath;
	using StopWatch = Albevex.Common.StopWatch;
	using ChannelBuffer = Albevex.Ported.Netty.ChannelBuffer;

	public class RemoveObstacleResponseBinarySerializer : ICommandSerializer, ISerializer 
	{
		private Logger logger;
		private BinarySerializer serializer;
		
		public RemoveObstacleResponseBinarySerializer(Logger logger, BinarySerializer serializer)
		{
			this.logger = logger;
			this.serializer = serializer;
		}
		
		public void serializeCommand(object objSelf, ChannelBuffer stream)
		{
			RemoveObstacleResponse self = ((RemoveObstacleResponse)objSelf);
			// Reserves 7 bytes at c1 for the header, whose length field can only be filled once
			// the body has been written.
			int c1 = stream.writerIndex();
			stream.ensureWritableBytes(7);
			stream.writerIndex(c1 + 7);
			stream.writeShort(self.status);
			BinarySerializeUtils.writeUTF(stream, self.errors);
			// For example, with c1 = 50 and the writer ending at 70, the length is 70 - 50 - 7 =
			// 13: 2 bytes of status plus 11 bytes of UTF data.
			int commandLength = stream.writerIndex() - c1 - 7;
			// Marks the end, jumps back to c1 to write the header, then resets, so the writer ends
			// after the body rather than after the header.
			stream.markWriterIndex();
			stream.writerIndex(c1);
			BinaryCommandHeaderUtils.writeHeader(stream, (int)(short)10025, commandLength);
			stream.resetWriterIndex();
		}
		
		public object deserializeCommand(ChannelBuffer stream, short commandId, int length)
		{
			RemoveObstacleResponse self = new RemoveObstacleResponse();
			// Records the reader position before the status is read.
			stream.markReaderIndex();
			try
			{
				short status = stream.readShort();
				self.status = status;
				self.errors = BinarySerializeUtils.readUTF(stream);
				return self;
			}
			catch (Exception exc)
			{
				logger.error("in deserialization: " + exc.ToString(), exc);
				logger.error("self: " + self);
			}
			return null;
		}
	}
}
