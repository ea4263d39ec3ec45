/*
 * Serializes a UserProfileStructure field by field, mixing ints and a byte with three nested
 * structures (social links, a planet and a clan member). The serializers for these nested
 * structures are looked up from the shared BinarySerializer. Each nested value is preceded by a
 * two-byte type id of 1, which the reader consumes and ignores before handing the stream on. Read
 * order mirrors write order exactly, so both methods must be edited together. A read exception is
 * logged with the partial profile and gives null.
 */
namespace generated.com.albevex.orbix.model
{
	using System;
	using Albevex.Common;
	using Albevex.Ported.Netty;
	using Albevex.Serialization;


	public class UserProfileBinarySerializer : IStructureSerializer
	{
		private Logger logger;
		/// <summary>
		/// Supplies the nested serializers for SocialLink, Planet and ClanMemberWraperStructure;
		/// both methods depend on it.
		/// </summary>
		private BinarySerializer serializer;

		public UserProfileBinarySerializer(Logger logger, BinarySerializer serializer)
		{
			this.logger = logger;
			this.serializer = serializer;
		}

		public void serializeStructure(object objSelf, ChannelBuffer stream)
		{
			UserProfileStructure self = (UserProfileStructure) objSelf;
			//fields 
			int length = (self.getSocialLinks() != null ? self.getSocialLinks().Length : 0);
			stream.writeShort(unchecked((short)(length&0xffff)));
			if(length > 0)
			{
				for (int i = 0; i < length; i++)
				{
					com.albevex.orbix.messages.structures.SocialLink serializable = self.getSocialLinks()[i];
					// Each link carries a two-byte tag before its body. For example, two links
					// spend 2 + 2*2 = 6 bytes on count and tags before the link bodies.
					const int typeId = 1;
					stream.writeShort(typeId);
					serializer.getStructureSerializer<com.albevex.orbix.messages.structures.SocialLink, com.albevex.orbix.messages.structures.SocialLink>().serializeStructure(serializable, stream);
				}
			}
			BinarySerializeUtils.writeUTF(stream, self.getName());
			stream.writeInt(self.getProfileId());
			stream.writeInt(self.getGem());
			stream.writeInt(self.getCups());
			{
				// The planet gets the same tag 1, which the reader skips without checking.
				const int typeId = 1;
				stream.writeShort(typeId);
				serializer.getStructureSerializer<com.albevex.orbix.messages.structures.Planet, com.albevex.orbix.messages.structures.Planet>().serializeStructure(self.getPlanet(), stream);
			}
			// League rank takes one byte; experience and the seven resource ints follow it.
			stream.writeByte(self.getLeagueRank());
			stream.writeInt(self.getExperience());
			stream.writeInt(self.getGold());
			stream.writeInt(self.getFish());
			stream.writeInt(self.getBread());
			stream.writeInt(self.getMeat());
			stream.writeInt(self.getWood());
			stream.writeInt(self.getStone());
			stream.writeInt(self.getIron());
			{
				const int typeId = 1;
				stream.writeShort(typeId);
				serializer.getStructureSerializer<com.albevex.orbix.clan.structures.ClanMemberWraperStructure, com.albevex.orbix.clan.structures.ClanMemberWraperStructure>().serializeStructure(self.getClanMember(), stream);
			}
			stream.writeInt(self.getStars());
			stream.writeInt(self.getStarsToChestLastTime());
			stream.writeInt(self.getStarsToChestCoolDownInHours());
		}

		public object deserializeStructure(ChannelBuffer stream)
		{
			UserProfileStructure self = new UserProfileStructure();
			try
			{
				//fields
				int length = stream.readUnsignedShort();
				com.albevex.orbix.messages.structures.SocialLink[] targetArray = new com.albevex.orbix.messages.structures.SocialLink[length];
				for (int i = 0; i < length; i++)
				{
					// Discards the type id; the element serializer is chosen by the declared type
					// alone.
					stream.readShort();
					com.albevex.orbix.messages.structures.SocialLink deserializable = (com.albevex.orbix.messages.structures.SocialLink) serializer.getStructureSerializer<com.albevex.orbix.messages.structures.SocialLink, com.albevex.orbix.messages.structures.SocialLink>().deserializeStructure(stream);
					targetArray[i] = deserializable;
				}
				self.setSocialLinks(targetArray);
				self.setName(BinarySerializeUtils.readUTF(stream));
				self.setProfileId(stream.readInt());
				self.setGem(stream.readInt());
				self.setCups(stream.readInt());
				{
					// Consumes the planet's tag so that the Planet serializer starts at its first
					// field.
					stream.readShort();
					com.albevex.orbix.messages.structures.Planet deserializable = (com.albevex.orbix.messages.structures.Planet) serializer.getStructureSerializer<com.albevex.orbix.messages.structures.Planet, com.albevex.orbix.messages.structures.Planet>().deserializeStructure(stream);
					self.setPlanet(deserializable);
				}
				self.setLeagueRank(stream.readByte());
				self.setExperience(stream.readInt());
				self.setGold(stream.readInt());
				self.setFish(stream.readInt());
				self.setBread(stream.readInt());
				self.setMeat(stream.readInt());
				self.setWood(stream.readInt());
				self.setStone(stream.readInt());
				self.setIron(stream.readInt());
				{
					// Skips the clan member's tag, which sits between the resource ints and the
					// three star counters.
					stream.readShort();
					com.albevex.orbix.clan.structures.ClanMemberWraperStructure deserializable = (com.albevex.orbix.clan.structures.ClanMemberWraperStructure) serializer.getStructureSerializer<com.albevex.orbix.clan.structures.ClanMemberWraperStructure, com.albevex.orbix.clan.structures.ClanMemberWraperStructure>().deserializeStructure(stream);
					self.setClanMember(deserializable);
				}
				self.setStars(stream.readInt());
				self.setStarsToChestLastTime(stream.readInt());
				self.setStarsToChestCoolDownInHours(stream.readInt());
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
			return (UserProfileStructure) deserializeStructure(stream);
		}
	}
}
