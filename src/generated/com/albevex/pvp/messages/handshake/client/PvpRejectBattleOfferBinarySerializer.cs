/*
 * Converts PvpRejectBattleOffer to bytes and back under command id 1003. The body layout matches
 * the join and reconnect commands for the first five fields. After them, the battle id is squeezed
 * into 4 bytes and the manual flag takes one byte, so the fixed part is 4+1+2+4+1 = 12 bytes plus
 * the two strings.
 */
using System;
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;

namespace generated.com.albevex.pvp.messages.handshake.client
{

	public class PvpRejectBattleOfferBinarySerializer : ICommandSerializer
	{
		private Logger logger;
		private BinarySerializer serializer;
		public PvpRejectBattleOfferBinarySerializer(Logger logger, BinarySerializer serializer)
		{
			this.logger = logger;
			this.serializer = serializer;
		}

		public void serializeCommand(Object objSelf, ChannelBuffer stream)
		{
			PvpRejectBattleOffer self = (PvpRejectBattleOffer)objSelf;
			int commandHeaderWriterIndex = stream.writerIndex();
			stream.ensureWritableBytes(7);
			stream.writerIndex(commandHeaderWriterIndex + 7);
			
			stream.writeInt(self.profileId);
			BinarySerializeUtils.writeUTF(stream, self.uid);
			stream.writeByte(self.platformId);
			BinarySerializeUtils.writeUTF(stream, self.mainSessionKey);
			stream.writeShort(self.mainServerId);
			// Only the low 32 bits are kept and cast unchecked to int. For example, 3000000000 is
			// written as the int -1294967296.
			stream.writeInt((int)(self.battleId & 0XFFFFFFFF));
			// True becomes 0xFF and false becomes 0; the reader treats any nonzero byte as true.
			stream.writeByte((byte)(self.manual ? 0XFF : 0));
			
			//<chain writer="writeInt" value="this.profileId" />
			//<chain writer="writeUTF" value="this.uid" />
			//<chain writer="writeByte" value="this.platformId" />
			//<chain writer="writeUTF" value="this.mainSessionKey" />
			//<chain writer="writeShort" value="this.mainServerId" />
			//<chain writer="writeInt" value="this.battleId & 0XFFFFFFFF" />
			//<chain writer="writeBoolean" value="this.manual" />
			int commandSize = stream.writerIndex() - commandHeaderWriterIndex - 7;
			stream.markWriterIndex();
			stream.writerIndex(commandHeaderWriterIndex);
			BinaryCommandHeaderUtils.writeHeader(stream, 1003, commandSize);
			stream.resetWriterIndex();
		}

		public object deserializeCommand(ChannelBuffer stream, short commandId, int length)
		{
			PvpRejectBattleOffer self = new PvpRejectBattleOffer();
			stream.markReaderIndex();
			try {
				self.profileId = stream.readInt();
				self.uid = BinarySerializeUtils.readUTF(stream);
				self.platformId = stream.readByte();
				self.mainSessionKey = BinarySerializeUtils.readUTF(stream);
				self.mainServerId = stream.readShort();
				// The mask undoes the sign extension of readInt. The int -1294967296 widens to a
				// negative long, and masking with 0xFFFFFFFFL yields 3000000000 again.
				self.battleId = stream.readInt() & 0XFFFFFFFFL;
				// Comparing with zero accepts 0xFF, and any other nonzero byte, as true.
				self.manual = stream.readByte() != 0;
				return self;
			}
			catch(Exception e) {
				logger.error("in deserialization: " + e.ToString(), e);
				logger.error("self: " + self);
			}
			return null;
		}
	}
}
