/*
 * Converts PvpBattleCreated to bytes and back under command id 2006. Scalar fields are written
 * directly, and each array is written as a 16-bit count followed by its elements. Participant
 * structures are handled by the serializer that BinarySerializer supplies for PvpProfileStructure.
 * As in the other commands, a 7-byte header slot is reserved first and patched with the body
 * length at the end.
 */
using System;
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;

namespace generated.com.albevex.pvp.messages.handshake.server
{

	public class PvpBattleCreatedBinarySerializer : ICommandSerializer
	{
		private Logger logger;
		private BinarySerializer serializer;
		public PvpBattleCreatedBinarySerializer(Logger logger, BinarySerializer serializer)
		{
			this.logger = logger;
			this.serializer = serializer;
		}

		public void serializeCommand(Object objSelf, ChannelBuffer stream)
		{
			PvpBattleCreated self = (PvpBattleCreated)objSelf;
			int commandHeaderWriterIndex = stream.writerIndex();
			stream.ensureWritableBytes(7);
			stream.writerIndex(commandHeaderWriterIndex + 7);
			
			stream.writeShort(self.battleType);
			stream.writeLong(self.battleId);
			{
				// A null array counts as 0 entries, so nothing follows the count.
				int size = self.participants != null ? self.participants.Length : 0;
				// The count occupies 16 bits and the reader treats it as unsigned, so counts up to
				// 65535 round-trip.
				stream.writeShort((short)(size & 0xFFFF));
				for (int i = 0; i < size; i++) {
					generated.com.albevex.pvp.model.PvpProfileStructure e = self.participants[i];
					// Each element is preceded by the short 1; the reader consumes and discards
					// this short before each structure.
					stream.writeShort(1);
					serializer.getStructureSerializer<generated.com.albevex.pvp.model.PvpProfileStructure, generated.com.albevex.pvp.model.PvpProfileStructure>().serializeStructure(e, stream);
				}
			}
			stream.writeInt(self.seed);
			{
				// The same count-then-elements scheme as participants, but each camp is a bare
				// short with no marker. With 3 participants and camps {5, 7}, the body is 2+8+2
				// bytes, then 3 marker shorts plus the structure bytes, then 4 bytes of seed and 6
				// bytes of camps.
				int size = self.miningCamps != null ? self.miningCamps.Length : 0;
				stream.writeShort((short)(size & 0xFFFF));
				for (int i = 0; i < size; i++) {
					Int16 e = self.miningCamps[i];
					stream.writeShort(e);
				}
			}
			
			//<chain writer="writeShort" value="this.battleType" />
			//<chain writer="writeLong" value="this.battleId" />
			//<iterable type="Array" tag="ArrayList/participants">
			//  <chain writer="writeShort" value="1" />
			//  <chain structureSerializer="PvpProfileStructure[PvpProfileStructure]" value="_$e" />
			//</iterable>
			//<chain writer="writeInt" value="this.seed" />
			//<iterable type="Array" tag="ArrayList/miningCamps">
			//  <chain writer="writeShort" value="_$e" />
			//</iterable>
			int commandSize = stream.writerIndex() - commandHeaderWriterIndex - 7;
			stream.markWriterIndex();
			stream.writerIndex(commandHeaderWriterIndex);
			BinaryCommandHeaderUtils.writeHeader(stream, 2006, commandSize);
			stream.resetWriterIndex();
		}

		public object deserializeCommand(ChannelBuffer stream, short commandId, int length)
		{
			PvpBattleCreated self = new PvpBattleCreated();
			stream.markReaderIndex();
			try {
				Int16 battleType = stream.readShort();
				self.battleType = battleType;
				self.battleId = stream.readLong();
				// Read as unsigned so that a count written from 0x8000 to 0xFFFF does not turn
				// negative and break the array allocation.
				int participantsSize = stream.readUnsignedShort();
				generated.com.albevex.pvp.model.PvpProfileStructure[] participants = new generated.com.albevex.pvp.model.PvpProfileStructure[participantsSize];
				for(int i1 = 0; i1 < participantsSize; i1++) {
					// Discards the per-element marker short written before each structure.
					stream.readShort();
					participants[i1] = (generated.com.albevex.pvp.model.PvpProfileStructure)serializer.getStructureSerializer<generated.com.albevex.pvp.model.PvpProfileStructure, generated.com.albevex.pvp.model.PvpProfileStructure>().deserializeStructureAndConvert(stream);
				}
				
				self.participants = participants;
				self.seed = stream.readInt();
				int miningCampsSize = stream.readUnsignedShort();
				// A count of 0 gives an empty array here, so a null written on the sending side
				// arrives as an empty, non-null array.
				Int16[] miningCamps = new Int16[miningCampsSize];
				for(int i1 = 0; i1 < miningCampsSize; i1++) {
					Int16 value = stream.readShort();
					miningCamps[i1] = value;
				}
				
				self.miningCamps = miningCamps;
				return self;
			}
			catch(Exception e) {
				// A failure anywhere, including inside a structure read, is logged with whatever
				// fields were already set, and the method returns null.
				logger.error("in deserialization: " + e.ToString(), e);
				logger.error("self: " + self);
			}
			return null;
		}
	}
}
