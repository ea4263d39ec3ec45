/*
 * Turns a PvpBattleTacts into bytes on a ChannelBuffer and back. serializeCommand reserves 7
 * header bytes and writes the body fields in a fixed order. It then goes back and fills the header
 * with command id 1022 and the body length. deserializeCommand reads the body in that same order,
 * so the two methods must always change together. Each participant and tact element is handed to
 * the structure serializer that the shared BinarySerializer returns, and each is preceded by a
 * short that the reader skips.
 */
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;
using System;
using com=generated.com;

namespace generated.com.albevex.pvp.messages.battle.server
{
public class PvpBattleTactsBinarySerializer : ICommandSerializer
	{
		private Logger logger;
		/// <summary>
		/// Shared lookup for the per-type structure serializers that handle the participant and
		/// tact elements.
		/// </summary>
		private BinarySerializer serializer;

		public PvpBattleTactsBinarySerializer(Logger logger, BinarySerializer serializer)
		{
			this.logger = logger;
			this.serializer = serializer;
		}

		public void serializeCommand(object objSelf, ChannelBuffer stream)
		{
			PvpBattleTacts self = (PvpBattleTacts) objSelf;
			// Start of this command in the buffer. The header is written here once the body size
			// is known.
			int lengthIndex = stream.writerIndex();
			int commandLength = 0;
			stream.ensureWritableBytes(7);
			// Moves past the header slot so the body is written after it.
			stream.writerIndex(lengthIndex + 7);
			// writing battleType
			stream.writeShort(self.battleType);
			// writing battleId
			stream.writeLong(self.battleId);
			// writing participants
			int participantsLen = self.participants != null ? self.participants.Length : 0;
			// The count is written as 16 bits and read back unsigned, so it ranges from 0 to
			// 65535. A null array writes 0 and reads back as an empty array.
			stream.writeShort((short)(participantsLen & 0xFFFF));
			if (participantsLen > 0)
			{
				for (int i = 0; i < participantsLen; i++)
				{
					com.albevex.pvp.model.PvpProfileStructure participants_element_value = self.participants[i];
					// Marker short written before each element. deserializeCommand reads and
					// discards it and always uses the PvpProfileStructure serializer.
					stream.writeShort(1);
					serializer.getStructureSerializer<com.albevex.pvp.model.PvpProfileStructure, com.albevex.pvp.model.PvpProfileStructure>().serializeStructure(participants_element_value, stream);
				}
			}
			// writing seed
			stream.writeInt(self.seed);
			// writing miningCamps
			int miningCampsLen = self.miningCamps != null ? self.miningCamps.Length : 0;
			stream.writeShort((short)(miningCampsLen & 0xFFFF));
			if (miningCampsLen > 0)
			{
				for (int i = 0; i < miningCampsLen; i++)
				{
					short miningCamps_element_value = self.miningCamps[i];
					stream.writeShort(miningCamps_element_value);
				}
			}
			// writing tacts
			int tactsLen = self.tacts != null ? self.tacts.Length : 0;
			stream.writeShort((short)(tactsLen & 0xFFFF));
			if (tactsLen > 0)
			{
				for (int i = 0; i < tactsLen; i++)
				{
					PvpTactStructure tacts_element_value = self.tacts[i];
					stream.writeShort(1);
					serializer.getStructureSerializer<PvpTactStructure, PvpTactStructure>().serializeStructure(tacts_element_value, stream);
				}
			}
			// Remembers the end of the body so the writer can come back here after the header is
			// written.
			stream.markWriterIndex();
			// Body size without the header. With all three arrays empty it is 2 + 8 + 2 + 4 + 2 +
			// 2 = 20 bytes.
			commandLength = stream.writerIndex() - lengthIndex - 7;
			stream.writerIndex(lengthIndex);
			// Runs with the writer back at the reserved slot and passes command id 1022 and the
			// body length.
			BinaryCommandHeaderUtils.writeHeader(stream, 1022, commandLength);
			// Returns the writer to the end of the body so later writes follow this command.
			stream.resetWriterIndex();
		}

		/// <summary>
		/// Reads only the body and ignores commandId and length. The reader must already sit at the
		/// first body byte, because battleType is read first.
		/// </summary>
		public object deserializeCommand(ChannelBuffer stream, short commandId, int length)
		{
			PvpBattleTacts self = new PvpBattleTacts();
			stream.markReaderIndex();
			try
			{
				// reading battleType
				short battleType_value = stream.readShort();
				self.battleType = battleType_value;
				// reading battleId
				long battleId_value = stream.readLong();
				self.battleId = battleId_value;
				// reading participants
				int participants_length = stream.readUnsignedShort();
				// The array is sized from the unsigned count, so a count of 0 gives an empty array
				// rather than null.
				var participants_value = new com.albevex.pvp.model.PvpProfileStructure[participants_length];
				for (int i = 0; i < participants_length; i++)
				{
					// reading abstract structure ID
					stream.readShort();
					com.albevex.pvp.model.PvpProfileStructure participants_element_value = (com.albevex.pvp.model.PvpProfileStructure) serializer.getStructureSerializer<com.albevex.pvp.model.PvpProfileStructure, com.albevex.pvp.model.PvpProfileStructure>().deserializeStructureAndConvert(stream);
					participants_value[i] = participants_element_value;
				}
				self.participants = participants_value;
				// reading seed
				int seed_value = stream.readInt();
				self.seed = seed_value;
				// reading miningCamps
				int miningCamps_length = stream.readUnsignedShort();
				var miningCamps_value = new short[miningCamps_length];
				for (int i = 0; i < miningCamps_length; i++)
				{
					short miningCamps_element_value = stream.readShort();
					miningCamps_value[i] = miningCamps_element_value;
				}
				self.miningCamps = miningCamps_value;
				// reading tacts
				int tacts_length = stream.readUnsignedShort();
				var tacts_value = new PvpTactStructure[tacts_length];
				for (int i = 0; i < tacts_length; i++)
				{
					// reading abstract structure ID
					stream.readShort();
					PvpTactStructure tacts_element_value = (PvpTactStructure) serializer.getStructureSerializer<PvpTactStructure, PvpTactStructure>().deserializeStructureAndConvert(stream);
					tacts_value[i] = tacts_element_value;
				}
				self.tacts = tacts_value;
				return self;
			}
			catch (Exception e)
			{
				// Any failure while reading is logged together with the partly filled command,
				// whose unread fields keep their defaults. The method then returns null instead of
				// throwing.
				logger.error("in deserialization: " + e.ToString(), e);
				logger.error("self: " + self);
			}
			return null;
		}
	}
}
