/*
 * Moves a building from one layer/sector pair to another. The body is four single bytes, in this
 * order: source layer, source sector, target layer, target sector. They are written after a
 * reserved 7-byte header slot and read back in the same order. Once the body is written, the
 * serializer rewinds to fill the header with the body length, which is always 4, and then resets
 * the writer to the end of the body.
 */
using System;
using Albevex.Serialization;
using Albevex.Common;
using Albevex.Ported.Netty;

namespace generated.com.albevex.orbix.messages.client
{
	public partial class MoveBuilding : BasicCommand
	{
		/// <summary>
		/// Each coordinate is one byte on the wire, so the values are stored and sent without any
		/// conversion.
		/// </summary>
		public byte fromLayer;
		public byte fromSectorId;
		public byte toLayer;
		public byte toSectorId;

		public MoveBuilding(){}

		public byte getFromLayer()
		{
			return fromLayer;
		}

		public void setFromLayer(byte fromLayer)
		{
			this.fromLayer = fromLayer;
		}
		public byte getFromSectorId()
		{
			return fromSectorId;
		}

		public void setFromSectorId(byte fromSectorId)
		{
			this.fromSectorId = fromSectorId;
		}
		public byte getToLayer()
		{
			return toLayer;
		}

		public void setToLayer(byte toLayer)
		{
			this.toLayer = toLayer;
		}
		public byte getToSectorId()
		{
			return toSectorId;
		}

		public void setToSectorId(byte toSectorId)
		{
			this.toSectorId = toSectorId;
		}

		public override string ToString()
		{
			// The layers go through BinarySerializeUtils.toString, while the sector ids are
			// concatenated directly.
			return "{\"COMMAND\": \"MoveBuilding\", "
				+ "\"fromLayer\": " + BinarySerializeUtils.toString(fromLayer) + ", "
				+ "\"fromSectorId\": " + fromSectorId + ", "
				+ "\"toLayer\": " + BinarySerializeUtils.toString(toLayer) + ", "
				+ "\"toSectorId\": " + toSectorId
				+ "}";
		}
	}

	public partial class MoveBuildingBinarySerializer: ICommandSerializer
	{
		private Logger logger;
		private BinarySerializer serializer;
		public MoveBuildingBinarySerializer(Logger logger, BinarySerializer serializer)
		{
			this.logger = logger;
			this.serializer = serializer;
		}
		public void serializeCommand(System.Object objSelf, ChannelBuffer stream)
		{
			MoveBuilding self = (MoveBuilding) objSelf;
			int commandBodyStartingWriterIndex = stream.writerIndex();
			int commandBodyReservedLength = 7;//Writing header
			stream.ensureWritableBytes(commandBodyReservedLength);
			stream.writerIndex(commandBodyStartingWriterIndex + commandBodyReservedLength);
			// The source pair comes first, then the target pair; changing the order in only one of
			// the two methods would swap source and target.
			stream.writeByte(self.fromLayer);
			stream.writeByte(self.fromSectorId);
			stream.writeByte(self.toLayer);
			stream.writeByte(self.toSectorId);
			// calculating byte length
			int commandBodyLength = stream.writerIndex() - commandBodyStartingWriterIndex - commandBodyReservedLength;
			// markWriterIndex saves the end of the body (start + 11) while the header is written
			// at start; resetWriterIndex then returns there so the next write follows this
			// command.
			stream.markWriterIndex();
			stream.writerIndex(commandBodyStartingWriterIndex);
			BinaryCommandHeaderUtils.writeHeader(stream, 32, commandBodyLength);
			stream.resetWriterIndex();
		}
		public System.Object deserializeCommand(ChannelBuffer stream, short commandId, int length)
		{
			MoveBuilding result = new MoveBuilding();
			stream.markReaderIndex();
			try
			{
				// Reads must follow the write order exactly, because the body has no field names
				// or tags.
				byte fromLayer = stream.readByte();
				result.fromLayer = fromLayer;
				byte fromSectorId = stream.readByte();
				result.fromSectorId = fromSectorId;
				byte toLayer = stream.readByte();
				result.toLayer = toLayer;
				byte toSectorId = stream.readByte();
				result.toSectorId = toSectorId;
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
