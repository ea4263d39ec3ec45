/*
 * Defines a client command that carries a layer, a sector, a category and a 16-bit building id,
 * plus a serializer that moves it to and from a ChannelBuffer. Serializing skips 7 bytes, writes
 * the body, measures it, then rewinds to write the header in front and restores the end position.
 * Deserializing reads the fields in the order they were written, because the body has no field
 * tags. If any read fails, the error and a partial dump of the command are logged and the result
 * is null.
 */
using System;
using Albevex.Serialization;
using Albevex.Common;
using Albevex.Ported.Netty;

namespace generated.com.albevex.orbix.messages.client
{
	public partial class CreateBuilding : BasicCommand
	{
		/// <summary>
		/// Public fields that the serializer reads and writes directly; the get/set pairs below
		/// only pass values through.
		/// </summary>
		public byte layer;
		public byte sectorId;
		public byte categoryId;
		public short buildingId;

		public CreateBuilding(){}

		public byte getLayer()
		{
			return layer;
		}

		public void setLayer(byte layer)
		{
			this.layer = layer;
		}
		public byte getSectorId()
		{
			return sectorId;
		}

		public void setSectorId(byte sectorId)
		{
			this.sectorId = sectorId;
		}
		public byte getCategoryId()
		{
			return categoryId;
		}

		public void setCategoryId(byte categoryId)
		{
			this.categoryId = categoryId;
		}
		public short getBuildingId()
		{
			return buildingId;
		}

		public void setBuildingId(short buildingId)
		{
			this.buildingId = buildingId;
		}

		/// <summary>
		/// Builds the JSON-like text that the deserializer logs on failure; fields not yet read
		/// when the failure happens still show their default values.
		/// </summary>
		public override string ToString()
		{
			return "{\"COMMAND\": \"CreateBuilding\", "
				+ "\"layer\": " + BinarySerializeUtils.toString(layer) + ", "
				+ "\"sectorId\": " + sectorId + ", "
				+ "\"categoryId\": " + BinarySerializeUtils.toString(categoryId) + ", "
				+ "\"buildingId\": " + buildingId
				+ "}";
		}
	}

	public partial class CreateBuildingBinarySerializer: ICommandSerializer
	{
		private Logger logger;
		private BinarySerializer serializer;
		public CreateBuildingBinarySerializer(Logger logger, BinarySerializer serializer)
		{
			this.logger = logger;
			this.serializer = serializer;
		}
		public void serializeCommand(System.Object objSelf, ChannelBuffer stream)
		{
			CreateBuilding self = (CreateBuilding) objSelf;
			int commandBodyStartingWriterIndex = stream.writerIndex();
			int commandBodyReservedLength = 7;//Writing header
			// Makes room first so the writer index can be moved past the reserved header bytes.
			stream.ensureWritableBytes(commandBodyReservedLength);
			stream.writerIndex(commandBodyStartingWriterIndex + commandBodyReservedLength);
			stream.writeByte(self.layer);
			stream.writeByte(self.sectorId);
			stream.writeByte(self.categoryId);
			// The body is always 5 bytes: three single bytes plus a 2-byte short.
			stream.writeShort(self.buildingId);
			// calculating byte length
			int commandBodyLength = stream.writerIndex() - commandBodyStartingWriterIndex - commandBodyReservedLength;
			// Saves the end of the body, rewinds to its start to fill the header, then resets, so
			// the next command is appended after this one instead of over it.
			stream.markWriterIndex();
			stream.writerIndex(commandBodyStartingWriterIndex);
			BinaryCommandHeaderUtils.writeHeader(stream, 5, commandBodyLength);
			stream.resetWriterIndex();
		}
		public System.Object deserializeCommand(ChannelBuffer stream, short commandId, int length)
		{
			CreateBuilding result = new CreateBuilding();
			stream.markReaderIndex();
			try
			{
				byte layer = stream.readByte();
				result.layer = layer;
				byte sectorId = stream.readByte();
				result.sectorId = sectorId;
				byte categoryId = stream.readByte();
				result.categoryId = categoryId;
				short buildingId = stream.readShort();
				result.buildingId = buildingId;
				return result;
			}
			catch(Exception e)
			{
				// Every read failure ends here: the exception and the partly filled command are
				// logged, and null is returned.
				logger.error("in deserialization: " + e.ToString(), e);
				logger.error("self: " + result);
			}
			return null;
		}
	}
}
