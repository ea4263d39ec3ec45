/*
 * Turns a PVP battle response into a binary frame and back. Serializing leaves a 7-byte gap,
 * writes status, errors, two optional profiles, the battle id and both cup counts, then rewinds to
 * fill the gap with a header carrying the body length. Deserializing reads the same fields in the
 * same order, so any change to one side must be mirrored in the other.
 */
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;
using generated.com.albevex.orbix.messages.pvp;
using System;

namespace generated.com.albevex.orbix.messages.pvp{
	public class RequestBattlePVPResponseBinarySerializer : ICommandSerializer {
		private Logger logger;

		private BinarySerializer serializer;

		public RequestBattlePVPResponseBinarySerializer(Logger logger, BinarySerializer serializer) {
			this.logger = logger;
			this.serializer = serializer;
		}
		public void serializeCommand(object objSelf, ChannelBuffer stream) {
			RequestBattlePVPResponse self = (RequestBattlePVPResponse)objSelf;
			
			int headerIndex = stream.writerIndex();
            stream.ensureWritableBytes(7);
            stream.writerIndex(headerIndex + 7);
			
			stream.writeShort(self.status);
			BinarySerializeUtils.writeUTF(stream, self.errors);
			// A short flag of 1 or 0 comes before each profile, and the structure serializer from
			// the shared BinarySerializer writes the profile bytes only when the flag is 1.
			if (self.profile != null) {
                stream.writeShort(1);
                this.serializer.getStructureSerializer<generated.com.albevex.orbix.model.UserProfileStructure, generated.com.albevex.orbix.model.UserProfileStructure>().serializeStructure(self.profile, stream);
            } else {
                stream.writeShort(0);
            }
			if (self.enemyProfile != null) {
                stream.writeShort(1);
                this.serializer.getStructureSerializer<generated.com.albevex.orbix.model.UserProfileStructure, generated.com.albevex.orbix.model.UserProfileStructure>().serializeStructure(self.enemyProfile, stream);
            } else {
                stream.writeShort(0);
            }
			stream.writeLong(self.battleId);
			stream.writeInt(self.winCups);
			stream.writeInt(self.defeatCups);
			
			// The length leaves out the header: a headerIndex of 100 and a writer index of 160
			// give 160 - 100 - 7 = 53.
			int length =  stream.writerIndex() - headerIndex - 7;
			// The end is marked before rewinding so that resetWriterIndex can return past the body
			// once the header is written.
			stream.markWriterIndex();
            stream.writerIndex(headerIndex);
			BinaryCommandHeaderUtils.writeHeader(stream, 1099, length);
            stream.resetWriterIndex();
		}

		public object deserializeCommand(ChannelBuffer stream, short commandId, int length) {
			RequestBattlePVPResponse self = new RequestBattlePVPResponse();
			
			stream.markReaderIndex();
			try {	
				short status = stream.readShort();
				self.status = status;
				self.errors = BinarySerializeUtils.readUTF(stream);
				// Any nonzero flag means a profile follows, and a zero flag leaves the field null.
				self.profile = stream.readShort() != 0 ? (generated.com.albevex.orbix.model.UserProfileStructure) this.serializer.getStructureSerializer<generated.com.albevex.orbix.model.UserProfileStructure, generated.com.albevex.orbix.model.UserProfileStructure>().deserializeStructureAndConvert(stream) : null;
				self.enemyProfile = stream.readShort() != 0 ? (generated.com.albevex.orbix.model.UserProfileStructure) this.serializer.getStructureSerializer<generated.com.albevex.orbix.model.UserProfileStructure, generated.com.albevex.orbix.model.UserProfileStructure>().deserializeStructureAndConvert(stream) : null;
				long battleId = stream.readLong();
				self.battleId = battleId;
				int winCups = stream.readInt();
				self.winCups = winCups;
				int defeatCups = stream.readInt();
				self.defeatCups = defeatCups;
				return self;
			}
			catch (Exception e) {
				// A failed read is logged along with the partly filled response, and the method
				// returns null instead of throwing.
				logger.error ("in deserialization: " + e.ToString(), e);
				logger.error ("self: " + self);
			}
			
			return null;
		}
	}
}
