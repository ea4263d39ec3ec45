/*
 * Writes and reads a RemoveTombstonesResponse as a 7-byte header for command 10025's sibling id
 * 10033 followed by status, errors and a counted int array. serializeCommand fills a reserved
 * header gap only after the body is written, so the length is known. deserializeCommand reads
 * status, errors and the array in the same order. The ints are written bare, with no per-element
 * presence flag, unlike the structure arrays in the other serializers.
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

	public class RemoveTombstonesResponseBinarySerializer : ICommandSerializer, ISerializer 
	{
		private Logger logger;
		private BinarySerializer serializer;
		
		public RemoveTombstonesResponseBinarySerializer(Logger logger, BinarySerializer serializer)
		{
			this.logger = logger;
			this.serializer = serializer;
		}
		
		public void serializeCommand(object objSelf, ChannelBuffer stream)
		{
			RemoveTombstonesResponse self = ((RemoveTombstonesResponse)objSelf);
			// c1 is where the header will go. The 7 bytes after it are skipped now and filled at
			// the end.
			int c1 = stream.writerIndex();
			stream.ensureWritableBytes(7);
			stream.writerIndex(c1 + 7);
			stream.writeShort(self.status);
			BinarySerializeUtils.writeUTF(stream, self.errors);
			// A null array is written as count 0. The cast to short keeps the low 16 bits, and the
			// reader reads them unsigned, so counts up to 65535 survive.
			int n2 = (self.tombstoneReward != null) ? self.tombstoneReward.Length : 0;
			stream.writeShort(((short)n2));
			if (n2 > 0)
			{
				{
					// Each reward takes 4 bytes with no flag, so 3 rewards add 2 + 3 * 4 = 14
					// bytes after errors.
					for (int i = 0; i < n2; i++)
					{
						int o3 = self.tombstoneReward[i];
						stream.writeInt(o3);
					}
				}
			}
			// The length counts only the body bytes written after the reserved gap.
			int commandLength = stream.writerIndex() - c1 - 7;
			// Mark, rewind to c1, write the header, then reset, so the writer returns to the end
			// of the body.
			stream.markWriterIndex();
			stream.writerIndex(c1);
			BinaryCommandHeaderUtils.writeHeader(stream, (int)(short)10033, commandLength);
			stream.resetWriterIndex();
		}
		
		public object deserializeCommand(ChannelBuffer stream, short commandId, int length)
		{
			RemoveTombstonesResponse self = new RemoveTombstonesResponse();
			stream.markReaderIndex();
			try
			{
				short status = stream.readShort();
				self.status = status;
				self.errors = BinarySerializeUtils.readUTF(stream);

				// The unsigned count sizes the array up front; 0 yields an empty array.
				int tombstoneReward_arrayPrefix = stream.readUnsignedShort();
				int[] tombstoneReward_array = new int[tombstoneReward_arrayPrefix];
				for (int tombstoneReward_i = 0; tombstoneReward_i < tombstoneReward_arrayPrefix; tombstoneReward_i++)
				{
					tombstoneReward_array[tombstoneReward_i] = stream.readInt();
				}
				self.tombstoneReward = tombstoneReward_array;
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
