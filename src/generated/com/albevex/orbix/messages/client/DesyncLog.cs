/*
 * Carries a desync report made of a profile id, a battle id and a raw byte log, with a serializer
 * for the binary form. The log is sent as a 4-byte count followed by that many bytes, so a null
 * log goes out as count 0 and comes back as an empty array, not null. On reading, the count is
 * checked against the bytes left in the buffer before anything is allocated. A bad count throws
 * inside the try block, which logs the error and returns null.
 */
using System;
using Albevex.Serialization;
using Albevex.Common;
using Albevex.Ported.Netty;

namespace generated.com.albevex.orbix.messages.client
{
	public partial class DesyncLog : BasicCommand
	{
		public int profileId;
		public long battleId;
		public byte[] battleLog;

		public DesyncLog(){}

		public int getProfileId()
		{
			return profileId;
		}

		public void setProfileId(int profileId)
		{
			this.profileId = profileId;
		}
		public long getBattleId()
		{
			return battleId;
		}

		public void setBattleId(long battleId)
		{
			this.battleId = battleId;
		}
		public byte[] getBattleLog()
		{
			return battleLog;
		}

		public void setBattleLog(byte[] battleLog)
		{
			this.battleLog = battleLog;
		}

		public override string ToString()
		{
			return "{\"COMMAND\": \"DesyncLog\", "
				+ "\"profileId\": " + profileId + ", "
				+ "\"battleId\": " + battleId + ", "
				+ "\"battleLog\": " + BinarySerializeUtils.arrayToString(battleLog)
				+ "}";
		}
	}

	public partial class DesyncLogBinarySerializer: ICommandSerializer
	{
		private Logger logger;
		private BinarySerializer serializer;
		public DesyncLogBinarySerializer(Logger logger, BinarySerializer serializer)
		{
			this.logger = logger;
			this.serializer = serializer;
		}
		public void serializeCommand(System.Object objSelf, ChannelBuffer stream)
		{
			DesyncLog self = (DesyncLog) objSelf;
			int commandBodyStartingWriterIndex = stream.writerIndex();
			int commandBodyReservedLength = 7;//Writing header
			stream.ensureWritableBytes(commandBodyReservedLength);
			stream.writerIndex(commandBodyStartingWriterIndex + commandBodyReservedLength);
			stream.writeInt(self.profileId);
			stream.writeLong(self.battleId);
			// Null and empty both become 0. The body is 4 + 8 + 4 + n bytes, so a 100-byte log
			// gives 116.
			int battleLogLength = (self.battleLog != null) ? self.battleLog.Length : 0;
			stream.writeInt(battleLogLength);
			if(battleLogLength > 0)
			{
				// Bytes are written one at a time in index order, matching the read loop below.
				for(int i = 0; i < battleLogLength; i++)
				{
					byte _el = self.battleLog[i];
					stream.writeByte(_el);
				}
			}
			// calculating byte length
			int commandBodyLength = stream.writerIndex() - commandBodyStartingWriterIndex - commandBodyReservedLength;
			stream.markWriterIndex();
			stream.writerIndex(commandBodyStartingWriterIndex);
			BinaryCommandHeaderUtils.writeHeader(stream, 36, commandBodyLength);
			stream.resetWriterIndex();
		}
		public System.Object deserializeCommand(ChannelBuffer stream, short commandId, int length)
		{
			DesyncLog result = new DesyncLog();
			stream.markReaderIndex();
			try
			{
				int profileId = stream.readInt();
				result.profileId = profileId;
				long battleId = stream.readLong();
				result.battleId = battleId;
				int battleLogLength = stream.readInt();
				// Rejects negative counts and counts larger than what remains readable, for
				// example a count of 500 with only 120 bytes left, before the array is allocated.
				if(battleLogLength < 0 || battleLogLength > stream.readableBytes())
				{
					throw new ArgumentOutOfRangeException("battleLogLength", battleLogLength, "battleLog length exceeds readable bytes");
				}
				byte[] battleLog = new byte[battleLogLength];
				for(int i = 0; i < battleLogLength; i++)
				{
					battleLog[i] = stream.readByte();
				}
				result.battleLog = battleLog;
				return result;
			}
			catch(Exception e)
			{
				// The range check above and any failed read both land here: the error and the
				// partly built command are logged, and the caller gets null.
				logger.error("in deserialization: " + e.ToString(), e);
				logger.error("self: " + result);
			}
			return null;
		}
	}
}
