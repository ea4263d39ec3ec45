/*
 * Writes and reads a SelectWeaponResponse as a 7-byte header for command 10128 followed by a short
 * status and a writeUTF errors string. serializeCommand writes the body into the space after a
 * reserved header gap, then rewinds to fill the gap with the id and body length.
 * deserializeCommand starts at the body and reads status then errors.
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

	public class SelectWeaponResponseBinarySerializer : ICommandSerializer, ISerializer 
	{
		private Logger logger;
		private BinarySerializer serializer;
		
		public SelectWeaponResponseBinarySerializer(Logger logger, BinarySerializer serializer)
		{
			this.logger = logger;
			this.serializer = serializer;
		}
		
		public void serializeCommand(object objSelf, ChannelBuffer stream)
		{
			SelectWeaponResponse self = ((SelectWeaponResponse)objSelf);
			// Saves the header position and skips 7 bytes, so the body can be written before its
			// length is known.
			int c1 = stream.writerIndex();
			stream.ensureWritableBytes(7);
			stream.writerIndex(c1 + 7);
			stream.writeShort(self.status);
			BinarySerializeUtils.writeUTF(stream, self.errors);
			// For example, with c1 = 0 and the writer at 19, the body length is 19 - 0 - 7 = 12.
			int commandLength = stream.writerIndex() - c1 - 7;
			// The mark and reset keep the final writer position at the end of the body after the
			// header is written back at c1.
			stream.markWriterIndex();
			stream.writerIndex(c1);
			BinaryCommandHeaderUtils.writeHeader(stream, (int)(short)10128, commandLength);
			stream.resetWriterIndex();
		}
		
		public object deserializeCommand(ChannelBuffer stream, short commandId, int length)
		{
			SelectWeaponResponse self = new SelectWeaponResponse();
			// Records the reader position at the start of the body.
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
