/*
 * Moves a set of sectors within one layer, using a byte layer id and an array of int sector ids,
 * serialized to and from a ChannelBuffer. The ids are preceded by a 16-bit count and take four
 * bytes each, so the body is 1 + 2 + 4n bytes. As in the other commands, the header is written
 * last into the reserved slot by rewinding the writer index and then restoring it.
 */
using System;
using Albevex.Serialization;
using Albevex.Common;
using Albevex.Ported.Netty;

namespace generated.com.albevex.orbix.messages.client
{
	public partial class MoveSectors : BasicCommand
	{
		public byte layer;
		public int[] sectorsIds;

		public MoveSectors(){}

		public byte getLayer()
		{
			return layer;
		}

		public void setLayer(byte layer)
		{
			this.layer = layer;
		}
		public int[] getSectorsIds()
		{
			return sectorsIds;
		}

		public void setSectorsIds(int[] sectorsIds)
		{
			this.sectorsIds = sectorsIds;
		}

		public override string ToString()
		{
			return "{\"COMMAND\": \"MoveSectors\", "
				+ "\"layer\": " + BinarySerializeUtils.toString(layer) + ", "
				+ "\"sectorsIds\": " + BinarySerializeUtils.arrayToString(sectorsIds)
				+ "}";
		}
	}

	public partial class MoveSectorsBinarySerializer: ICommandSerializer
	{
		private Logger logger;
		private BinarySerializer serializer;
		public MoveSectorsBinarySerializer(Logger logger, BinarySerializer serializer)
		{
			this.logger = logger;
			this.serializer = serializer;
		}
		public void serializeCommand(System.Object objSelf, ChannelBuffer stream)
		{
			MoveSectors self = (MoveSectors) objSelf;
			int commandBodyStartingWriterIndex = stream.writerIndex();
			int commandBodyReservedLength = 7;//Writing header
			stream.ensureWritableBytes(commandBodyReservedLength);
			stream.writerIndex(commandBodyStartingWriterIndex + commandBodyReservedLength);
			stream.writeByte(self.layer);
			// A null array is sent as an empty list; three ids give a body of 1 + 2 + 12 = 15
			// bytes.
			int sectorsIdsLength = (self.sectorsIds != null) ? self.sectorsIds.Length : 0;
			// The reader takes this count as unsigned, so up to 65535 ids round-trip.
			stream.writeShort((short)(sectorsIdsLength & 0xFFFF));
			if(sectorsIdsLength > 0)
			{
				for(int i = 0; i < sectorsIdsLength; i++)
				{
					int _el = self.sectorsIds[i];
					stream.writeInt(_el);
				}
			}
			// calculating byte length
			int commandBodyLength = stream.writerIndex() - commandBodyStartingWriterIndex - commandBodyReservedLength;
			stream.markWriterIndex();
			stream.writerIndex(commandBodyStartingWriterIndex);
			// The measured length, for example 15, is written into the header at the start of the
			// reserved slot.
			BinaryCommandHeaderUtils.writeHeader(stream, 31, commandBodyLength);
			stream.resetWriterIndex();
		}
		public System.Object deserializeCommand(ChannelBuffer stream, short commandId, int length)
		{
			MoveSectors result = new MoveSectors();
			stream.markReaderIndex();
			try
			{
				byte layer = stream.readByte();
				result.layer = layer;
				int sectorsIdsLength = stream.readUnsignedShort();
				// The array is allocated from the unsigned count, so it holds 0 to 65535 entries.
				int[] sectorsIds = new int[sectorsIdsLength];
				for(int i = 0; i < sectorsIdsLength; i++)
				{
					sectorsIds[i] = stream.readInt();
				}
				result.sectorsIds = sectorsIds;
				return result;
			}
			catch(Exception e)
			{
				// Any failed read is logged with the partly filled command, and null is returned.
				logger.error("in deserialization: " + e.ToString(), e);
				logger.error("self: " + result);
			}
			return null;
		}
	}
}
