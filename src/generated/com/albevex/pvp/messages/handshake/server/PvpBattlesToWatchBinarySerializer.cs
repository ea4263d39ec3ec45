/*
 * Converts PvpBattlesToWatch to bytes and back under command id 2026. The body is a single array:
 * a 16-bit count, then a marker short and a structure for each battle. The structures are encoded
 * by the serializer that BinarySerializer returns for BattleToWatchStructure. A 7-byte header slot
 * is reserved first and filled with the body length afterwards.
 */
using System;
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;

namespace generated.com.albevex.pvp.messages.handshake.server
{

	public class PvpBattlesToWatchBinarySerializer : ICommandSerializer
	{
		private Logger logger;
		private BinarySerializer serializer;
		public PvpBattlesToWatchBinarySerializer(Logger logger, BinarySerializer serializer)
		{
			this.logger = logger;
			this.serializer = serializer;
		}

		public void serializeCommand(Object objSelf, ChannelBuffer stream)
		{
			PvpBattlesToWatch self = (PvpBattlesToWatch)objSelf;
			int commandHeaderWriterIndex = stream.writerIndex();
			stream.ensureWritableBytes(7);
			stream.writerIndex(commandHeaderWriterIndex + 7);
			
			{
				// A null list is written as count 0; the reader then builds an empty array, so
				// null does not survive the round trip.
				int size = self.battlesToWatch != null ? self.battlesToWatch.Length : 0;
				// The low 16 bits of the count are written, and the reader treats them as
				// unsigned, so counts up to 65535 round-trip.
				stream.writeShort((short)(size & 0xFFFF));
				for (int i = 0; i < size; i++) {
					generated.com.albevex.pvp.model.BattleToWatchStructure e = self.battlesToWatch[i];
					// Each structure is preceded by the short 1, which deserializeCommand reads
					// and ignores; the two sides must agree on this extra short.
					stream.writeShort(1);
					serializer.getStructureSerializer<generated.com.albevex.pvp.model.BattleToWatchStructure, generated.com.albevex.pvp.model.BattleToWatchStructure>().serializeStructure(e, stream);
				}
			}
			
			//<iterable type="Array" tag="ArrayList/battlesToWatch">
			//  <chain writer="writeShort" value="1" />
			//  <chain structureSerializer="BattleToWatchStructure[BattleToWatchStructure]" value="_$e" />
			//</iterable>
			int commandSize = stream.writerIndex() - commandHeaderWriterIndex - 7;
			// The body end is marked, the header is written at the slot start, and the writer
			// index is then reset so that later writes land after the body.
			stream.markWriterIndex();
			stream.writerIndex(commandHeaderWriterIndex);
			BinaryCommandHeaderUtils.writeHeader(stream, 2026, commandSize);
			stream.resetWriterIndex();
		}

		public object deserializeCommand(ChannelBuffer stream, short commandId, int length)
		{
			PvpBattlesToWatch self = new PvpBattlesToWatch();
			stream.markReaderIndex();
			try {
				// The count is read as unsigned and used directly as the array length, so its
				// value decides how many structures are read.
				int battlesToWatchSize = stream.readUnsignedShort();
				generated.com.albevex.pvp.model.BattleToWatchStructure[] battlesToWatch = new generated.com.albevex.pvp.model.BattleToWatchStructure[battlesToWatchSize];
				for(int i1 = 0; i1 < battlesToWatchSize; i1++) {
					// Skips the marker short that precedes each structure.
					stream.readShort();
					battlesToWatch[i1] = (generated.com.albevex.pvp.model.BattleToWatchStructure)serializer.getStructureSerializer<generated.com.albevex.pvp.model.BattleToWatchStructure, generated.com.albevex.pvp.model.BattleToWatchStructure>().deserializeStructureAndConvert(stream);
				}
				
				self.battlesToWatch = battlesToWatch;
				return self;
			}
			catch(Exception e) {
				// Any exception, including one from the structure serializer, is logged with the
				// partial command, and the method returns null.
				logger.error("in deserialization: " + e.ToString(), e);
				logger.error("self: " + self);
			}
			return null;
		}
	}
}
