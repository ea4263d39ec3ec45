/*
 * Defines a client command with two byte fields and the serializer that converts it to a framed
 * binary record and back. serializeCommand reserves a 7-byte header slot and writes the fields
 * after it. It then rewinds to fill that slot with the constant 14 and the payload length.
 * deserializeCommand reads the two bytes back in the same order into a new command.
 */
using System;
using System.Runtime;
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;
namespace generated.com.albevex.orbix.messages.client{
	public class BoostUpgrade :  BasicCommand{
		
		public byte layer;
		public byte sectorId;
		
		public BoostUpgrade()
		{
		}

		public byte getLayer(){
		    return layer;
		}

		public void setLayer(byte layer){
		    this.layer = layer;
		}

		public byte getSectorId(){
		    return sectorId;
		}

		public void setSectorId(byte sectorId){
		    this.sectorId = sectorId;
		}

		public override string ToString(){
		    return "{\"COMMAND\": \"BoostUpgrade\", \"layer\": " + BinarySerializeUtils.toString(layer) + ", \"sectorId\": " + sectorId + "}";
		}

	}

	public class BoostUpgradeBinarySerializer : ICommandSerializer {

		private Logger logger;

		private BinarySerializer serializer;

		public BoostUpgradeBinarySerializer(Logger logger, BinarySerializer serializer)
		{
			this.logger = logger;
			this.serializer = serializer;
		}

		public void serializeCommand(object objSelf, ChannelBuffer stream)
		{
		    BoostUpgrade selfCasted = (BoostUpgrade)objSelf;
			int headerStart = stream.writerIndex();
			
			stream.ensureWritableBytes(7);
			stream.writerIndex(headerStart + 7);

			// The write order must match the read order in deserializeCommand. Swapping these two
			// lines would swap layer and sectorId on the reading side.
			stream.writeByte(selfCasted.layer);
			stream.writeByte(selfCasted.sectorId);

			// The length leaves out the header. Two single bytes give 2, and the writer index now
			// stands at headerStart + 9.
			int length = stream.writerIndex() - headerStart - 7;
			// Saves the payload end so resetWriterIndex can return to it once the header is
			// written at headerStart. Later writes then follow this record instead of overwriting
			// it.
			stream.markWriterIndex();
			stream.writerIndex(headerStart);
			BinaryCommandHeaderUtils.writeHeader (stream, 14, length);
			stream.resetWriterIndex();
			
		}

		public object deserializeCommand(ChannelBuffer stream, short commandId, int length)
		{
		BoostUpgrade self = new BoostUpgrade();
			stream.markReaderIndex();
		    try
		    {
		    self.layer = stream.readByte();
		    self.sectorId = stream.readByte();
		    return self;
		    }
		    catch (Exception e)
		    {
                // If a read fails, the exception and the partly filled command are logged, and the
                // caller gets null instead of an exception.
                logger.error("in deserialization: " + e.ToString(), e);
                logger.error("self: " + self);
		    }
		    return null;
		}
	}
}
