/*
 * Carries the answer shared by the chest requests, command 10124. The body is the status, the
 * errors string, a presence flag followed by the chest structure when set, and the cooldown int.
 * The chest bytes are written and read by the structure serializer that the BinarySerializer hands
 * out for Chest, so they follow that serializer's layout. Serializing reserves a 7-byte header and
 * fills it afterwards with the measured body length.
 */
using System;
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;
using generated.com.albevex.orbix.messages.structures;

namespace generated.com.albevex.orbix.messages.server
{
	/// <summary>
	/// Reply to CollectChest, BoostOpenChest, BuyChest, StarsToChest and ClanAwardToChest, command
	/// id 10124: status, errors, the opened chest and the new stars-to-chest cooldown (0 = unchanged).
	/// </summary>
	public class CollectChestResponse : BasicCommand
	{
		public short status;
		public string errors;
		/// <summary>
		/// Null is allowed; it goes out as a flag of 0 with no chest bytes after it.
		/// </summary>
		public Chest chest;
		public int starsToChestCoolDownInHours;

		public override string ToString()
		{
			return "{\"COMMAND\": \"CollectChestResponse\", \"status\": " + BinarySerializeUtils.toString((object)status) +
				", \"errors\": " + BinarySerializeUtils.toString(errors) +
				", \"chest\": " + BinarySerializeUtils.toString(chest) +
				", \"starsToChestCoolDownInHours\": " + starsToChestCoolDownInHours + "}";
		}
	}

	public class CollectChestResponseBinarySerializer : ICommandSerializer, ISerializer
	{
		private Logger logger;
		private BinarySerializer serializer;

		public CollectChestResponseBinarySerializer(Logger logger, BinarySerializer serializer)
		{
			this.logger = logger;
			this.serializer = serializer;
		}

		/// <summary>
		/// The chest is preceded by a short flag, 1 when present and 0 when null.
		/// </summary>
		public void serializeCommand(object objSelf, ChannelBuffer stream)
		{
			CollectChestResponse self = (CollectChestResponse)objSelf;
			int start = stream.writerIndex();
			stream.ensureWritableBytes(7);
			stream.writerIndex(start + 7);
			stream.writeShort(self.status);
			BinarySerializeUtils.writeUTF(stream, self.errors);
			if (self.chest != null)
			{
				stream.writeShort(1);
				// The structure serializer writes the chest straight into the same stream, so its
				// bytes count in the body length measured next.
				serializer.getStructureSerializer<Chest, Chest>().serializeStructure(self.chest, stream);
			}
			else
				stream.writeShort(0);
			stream.writeInt(self.starsToChestCoolDownInHours);
			int length = stream.writerIndex() - start - 7;
			stream.markWriterIndex();
			stream.writerIndex(start);
			BinaryCommandHeaderUtils.writeHeader(stream, 10124, length);
			stream.resetWriterIndex();
		}

		public object deserializeCommand(ChannelBuffer stream, short commandId, int length)
		{
			CollectChestResponse self = new CollectChestResponse();
			stream.markReaderIndex();
			try
			{
				self.status = stream.readShort();
				self.errors = BinarySerializeUtils.readUTF(stream);
				// Any nonzero flag, not only 1, makes the reader expect chest bytes. A 0 flag
				// leaves chest null and moves straight to the cooldown int.
				self.chest = stream.readShort() != 0 ? (Chest)serializer.getStructureSerializer<Chest, Chest>().deserializeStructureAndConvert(stream) : null;
				self.starsToChestCoolDownInHours = stream.readInt();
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
