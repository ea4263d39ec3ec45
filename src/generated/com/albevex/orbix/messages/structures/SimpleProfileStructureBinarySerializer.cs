/*
 * Converts a SimpleProfileStructure to and from a ChannelBuffer. It writes the nine fields in a
 * fixed order and reads them back in that same order, with no field tags, so both methods must
 * change together. Writing lets exceptions escape to the caller. Reading catches them, logs the
 * exception and the partly filled object, and returns null.
 */
namespace generated.com.albevex.orbix.messages.structures
{
	using System;
	using Albevex.Common;
	using Albevex.Ported.Netty;
	using Albevex.Serialization;


	public class SimpleProfileStructureBinarySerializer : IStructureSerializer
	{
		private Logger logger;
		private BinarySerializer serializer;

		public SimpleProfileStructureBinarySerializer(Logger logger, BinarySerializer serializer)
		{
			this.logger = logger;
			this.serializer = serializer;
		}

		/// <summary>
		/// objSelf must be a non-null SimpleProfileStructure. The fixed-width part is 4+4+4+4+4+1+2
		/// = 23 bytes, followed by the two strings in writeUTF's format.
		/// </summary>
		public void serializeStructure(object objSelf, ChannelBuffer stream)
		{
			SimpleProfileStructure self = (SimpleProfileStructure) objSelf;
			//fields 
			stream.writeInt(self.profileId);
			BinarySerializeUtils.writeUTF(stream, self.name);
			stream.writeInt(self.cups);
			stream.writeInt(self.experience);
			stream.writeInt(self.leagueRank);
			stream.writeInt(self.clanId);
			BinarySerializeUtils.writeUTF(stream, self.clanName);
			stream.writeByte(self.clanEmblem);
			stream.writeShort(self.clanRank);
		}

		public object deserializeStructure(ChannelBuffer stream)
		{
			SimpleProfileStructure self = new SimpleProfileStructure();
			try
			{
				//fields
				self.profileId = stream.readInt();
				self.name = BinarySerializeUtils.readUTF(stream);
				self.cups = stream.readInt();
				self.experience = stream.readInt();
				self.leagueRank = stream.readInt();
				self.clanId = stream.readInt();
				self.clanName = BinarySerializeUtils.readUTF(stream);
				self.clanEmblem = stream.readByte();
				self.clanRank = stream.readShort();
				return self;
			}
			catch (Exception e)
			{
				logger.error("in deserialization: " + e.ToString(), e);
				logger.error("self: " + self);
			}
			return null;
		}

		public object deserializeStructureAndConvert(ChannelBuffer stream)
		{
			return (SimpleProfileStructure) deserializeStructure(stream);
		}
	}
}
