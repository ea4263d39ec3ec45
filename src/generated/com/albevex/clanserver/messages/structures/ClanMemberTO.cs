/*
 * Carries one clan member's data as a flat binary record. ClanMemberTO is a plain holder with
 * public fields and get/set pairs, and ClanMemberTOBinarySerializer writes those fields into a
 * ChannelBuffer and reads them back in one fixed order. That order is the wire layout, so
 * serializeStructure and deserializeStructure must always change together. Deserialization builds
 * a fresh object and fills it field by field; on any exception it logs the partly filled object
 * and returns null instead of throwing.
 */
using System;
using Albevex.Serialization;
using Albevex.Ported.Netty;
using Albevex.Common;
using generated.com.albevex.clanserver.messages.structures;
namespace  generated.com.albevex.clanserver.messages.structures
{ 
	
	/// <summary>
	/// The serializer reads and writes the public fields directly and skips the accessors, so a new
	/// field reaches the wire only if both serializer methods are extended.
	/// </summary>
	public class ClanMemberTO : BasicStructure{
		/** @var short */
		public  short socialId;
		/** @var int */
		public  int profileId;
		/** @var string */
		public  string socialProfileId;
		/** @var int */
		public  int clanId;
		/** @var short */
		public  short rank;
		/** @var string */
		public  string name;
		/** @var bool */
		public  bool online;
		/** @var int */
		public  int rating;
		/** @var int */
		public  int seasonRating;
		/** @var int */
		public  int oldPlace;
		/** @var short */
		public  short troopsReceived;
		/** @var short */
		public  short troopsDonated;
		/** @var byte */
		public  byte leagueRank;
		/** @var int */
		public  int experience;
		
		public ClanMemberTO()
		{
		}

		
		public short getSocialId(){
		   return socialId;
		}
		
		public void setSocialId(short socialId){
    			this.socialId = socialId;
		}

		public int getProfileId(){
		   return profileId;
		}
		
		public void setProfileId(int profileId){
    			this.profileId = profileId;
		}

		public string getSocialProfileId(){
		   return socialProfileId;
		}
		
		public void setSocialProfileId(string socialProfileId){
    			this.socialProfileId = socialProfileId;
		}

		public int getClanId(){
		   return clanId;
		}
		
		public void setClanId(int clanId){
    			this.clanId = clanId;
		}

		public short getRank(){
		   return rank;
		}
		
		public void setRank(short rank){
    			this.rank = rank;
		}

		public string getName(){
		   return name;
		}
		
		public void setName(string name){
    			this.name = name;
		}

		public bool isOnline(){
		   return online;
		}
		
		public void setOnline(bool online){
    			this.online = online;
		}

		public int getRating(){
		   return rating;
		}
		
		public void setRating(int rating){
    			this.rating = rating;
		}

		public int getSeasonRating(){
		   return seasonRating;
		}
		
		public void setSeasonRating(int seasonRating){
    			this.seasonRating = seasonRating;
		}

		public int getOldPlace(){
		   return oldPlace;
		}
		
		public void setOldPlace(int oldPlace){
    			this.oldPlace = oldPlace;
		}

		public short getTroopsReceived(){
		   return troopsReceived;
		}
		
		public void setTroopsReceived(short troopsReceived){
    			this.troopsReceived = troopsReceived;
		}

		public short getTroopsDonated(){
		   return troopsDonated;
		}
		
		public void setTroopsDonated(short troopsDonated){
    			this.troopsDonated = troopsDonated;
		}

		public byte getLeagueRank(){
		   return leagueRank;
		}
		
		public void setLeagueRank(byte leagueRank){
    			this.leagueRank = leagueRank;
		}

		public int getExperience(){
		   return experience;
		}
		
		public void setExperience(int experience){
    			this.experience = experience;
		}
		
		
		
		
		/// <summary>
		/// Builds JSON-like text, which the serializer writes to its error log. The strings go
		/// through BinarySerializeUtils.toString, and rank is boxed to object so it takes that
		/// helper's object overload; the other numbers print with default formatting.
		/// </summary>
		public override string ToString(){
                	return "{\"socialId\": " + socialId + ", \"profileId\": " + profileId + ", \"socialProfileId\": " + BinarySerializeUtils.toString(socialProfileId) + ", \"clanId\": " + clanId + ", \"rank\": " + BinarySerializeUtils.toString((object)rank) + ", \"name\": " + BinarySerializeUtils.toString(name) + ", \"online\": " + online + ", \"rating\": " + rating + ", \"seasonRating\": " + seasonRating + ", \"oldPlace\": " + oldPlace + ", \"troopsReceived\": " + troopsReceived + ", \"troopsDonated\": " + troopsDonated + ", \"leagueRank\": " + leagueRank + ", \"experience\": " + experience + "}";
                }
		

		
	}
	public class ClanMemberTOBinarySerializer : IStructureSerializer
	{
		/// <summary>
		/// Receives the two error lines written when deserializeStructure fails.
		/// </summary>
		private Logger logger;
		private  BinarySerializer serializer;
		
        public ClanMemberTOBinarySerializer(Logger logger, BinarySerializer serializer)
        {
            this.logger = logger;
            this.serializer = serializer;
        }

        public void serializeStructure(Object objSelf, ChannelBuffer stream)
        {
            ClanMemberTO self = (ClanMemberTO)objSelf;

 // The fixed part is 34 bytes: shorts take 2, ints take 4, and the two single bytes take 1 each
 // (2+4+4+2+1+4+4+4+2+2+1+4). socialProfileId and name add whatever writeUTF emits. online goes
 // out as 255 for true and 0 for false.
 stream.writeShort(self.socialId); stream.writeInt(self.profileId); BinarySerializeUtils.writeUTF(stream, self.socialProfileId); stream.writeInt(self.clanId); stream.writeShort(self.rank); BinarySerializeUtils.writeUTF(stream, self.name); stream.writeByte((byte)(self.online ? 255 : 0)); stream.writeInt(self.rating); stream.writeInt(self.seasonRating); stream.writeInt(self.oldPlace); stream.writeShort(self.troopsReceived); stream.writeShort(self.troopsDonated); stream.writeByte(self.leagueRank); stream.writeInt(self.experience); 
        }

        public Object deserializeStructure(ChannelBuffer stream)
        {
            ClanMemberTO self = new ClanMemberTO();
            try
            {
  // Reads in exactly the write order, because a mismatch shifts every later field. online becomes
  // true for any nonzero byte, so both 255 and 1 read as true.
  self.socialId = stream.readShort(); self.profileId = stream.readInt(); self.socialProfileId = BinarySerializeUtils.readUTF(stream); self.clanId = stream.readInt(); short _rank = stream.readShort(); self.rank = _rank; self.name = BinarySerializeUtils.readUTF(stream); self.online = !((stream.readByte()) == 0); self.rating = stream.readInt(); self.seasonRating = stream.readInt(); self.oldPlace = stream.readInt(); self.troopsReceived = stream.readShort(); self.troopsDonated = stream.readShort(); self.leagueRank = stream.readByte(); self.experience = stream.readInt();  return self;
            }
            catch(Exception err)
            {
                logger.error("in deserialization: " + err.ToString(), err);
                // The logged self holds the fields filled before the failure and defaults after
                // it, which points to where reading stopped.
                logger.error("self: " + self);
            }

            // Callers get null, not an exception, when any read throws, and the reader index is
            // left wherever reading stopped.
            return null;
        }

        public Object deserializeStructureAndConvert(ChannelBuffer stream)
        {
            // The cast adds nothing beyond typing, and a null from deserializeStructure passes
            // through as null.
            return (ClanMemberTO)deserializeStructure(stream);
        }

	}
}
