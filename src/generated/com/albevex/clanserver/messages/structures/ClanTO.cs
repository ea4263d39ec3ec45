/*
 * Carries a clan's summary and its member list as one binary record. ClanTO holds the data, and
 * ClanTOBinarySerializer writes scalar fields, strings and two count-prefixed arrays in one fixed
 * order, then reads them back in the same order. Each member is handed to the ClanMemberTO
 * serializer fetched from the shared BinarySerializer, so the member layout is defined there and
 * embedded here after a short marker. A failed read is logged and yields null.
 */
using System;
using Albevex.Serialization;
using Albevex.Ported.Netty;
using Albevex.Common;
using generated.com.albevex.clanserver.messages.structures;
namespace  generated.com.albevex.clanserver.messages.structures
{ 
	
	/// <summary>
	/// members nests full ClanMemberTO records, and emblem is carried as raw bytes with no
	/// interpretation here.
	/// </summary>
	public class ClanTO : BasicStructure{
		/** @var int */
		public  int id;
		/** @var string */
		public  string name;
		/** @var int */
		public  int level;
		/** @var int */
		public  int size;
		/** @var int */
		public  int rating;
		/** @var int */
		public  int seasonRating;
		/** @var int */
		public  int joinRating;
		/** @var short */
		public  short type;
		/** @var int */
		public  int createDate;
		/** @var byte[] */
		public  byte[] emblem;
		/** @var string */
		public  string description;
		/** @var short */
		public  short reviewState;
		/** @var int */
		public  int topPlace;
		/** @var int */
		public  int prevSeasonTopPlace;
		/** @var ClanMemberTO[] */
		public  ClanMemberTO[] members;
		
		public ClanTO()
		{
		}

		
		public int getId(){
		   return id;
		}
		
		public void setId(int id){
    			this.id = id;
		}

		public string getName(){
		   return name;
		}
		
		public void setName(string name){
    			this.name = name;
		}

		public int getLevel(){
		   return level;
		}
		
		public void setLevel(int level){
    			this.level = level;
		}

		public int getSize(){
		   return size;
		}
		
		public void setSize(int size){
    			this.size = size;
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

		public int getJoinRating(){
		   return joinRating;
		}
		
		public void setJoinRating(int joinRating){
    			this.joinRating = joinRating;
		}

		public short getType(){
		   return type;
		}
		
		public void setType(short type){
    			this.type = type;
		}

		public int getCreateDate(){
		   return createDate;
		}
		
		public void setCreateDate(int createDate){
    			this.createDate = createDate;
		}

		/// <summary>
		/// Returns the array reference itself, so changes the caller makes to its elements show up
		/// in this object.
		/// </summary>
		public byte[] getEmblem(){
		   return emblem;
		}
		
		public void setEmblem(byte[] emblem){
    			this.emblem = emblem;
		}

		public string getDescription(){
		   return description;
		}
		
		public void setDescription(string description){
    			this.description = description;
		}

		public short getReviewState(){
		   return reviewState;
		}
		
		public void setReviewState(short reviewState){
    			this.reviewState = reviewState;
		}

		public int getTopPlace(){
		   return topPlace;
		}
		
		public void setTopPlace(int topPlace){
    			this.topPlace = topPlace;
		}

		public int getPrevSeasonTopPlace(){
		   return prevSeasonTopPlace;
		}
		
		public void setPrevSeasonTopPlace(int prevSeasonTopPlace){
    			this.prevSeasonTopPlace = prevSeasonTopPlace;
		}

		public ClanMemberTO[] getMembers(){
		   return members;
		}
		
		public void setMembers(ClanMemberTO[] members){
    			this.members = members;
		}
		
		
		
		
		/// <summary>
		/// emblem and members go through arrayToString, and members is cast to object[] to select
		/// that overload. This text appears in the serializer's error log.
		/// </summary>
		public override string ToString(){
                	return "{\"id\": " + id + ", \"name\": " + BinarySerializeUtils.toString(name) + ", \"level\": " + level + ", \"size\": " + size + ", \"rating\": " + rating + ", \"seasonRating\": " + seasonRating + ", \"joinRating\": " + joinRating + ", \"type\": " + BinarySerializeUtils.toString((object)type) + ", \"createDate\": " + createDate + ", \"emblem\": " + BinarySerializeUtils.arrayToString(emblem) + ", \"description\": " + BinarySerializeUtils.toString(description) + ", \"reviewState\": " + BinarySerializeUtils.toString((object)reviewState) + ", \"topPlace\": " + topPlace + ", \"prevSeasonTopPlace\": " + prevSeasonTopPlace + ", \"members\": " + BinarySerializeUtils.arrayToString((object[])members) + "}";
                }
		

		
	}
	public class ClanTOBinarySerializer : IStructureSerializer
	{
		private Logger logger;
		/// <summary>
		/// Supplies the ClanMemberTO serializer used for every member on both write and read.
		/// </summary>
		private  BinarySerializer serializer;
		
        public ClanTOBinarySerializer(Logger logger, BinarySerializer serializer)
        {
            this.logger = logger;
            this.serializer = serializer;
        }

        public void serializeStructure(Object objSelf, ChannelBuffer stream)
        {
            ClanTO self = (ClanTO)objSelf;

 // Each array goes out as a 16-bit count followed by its elements, and a null array counts as 0.
 // The count is masked to 16 bits and the reader uses readUnsignedShort, so a count of 40000 is
 // written as the short -25536 and read back as 40000. Each member is preceded by the short 1 and
 // then its full ClanMemberTO record.
 stream.writeInt(self.id); BinarySerializeUtils.writeUTF(stream, self.name); stream.writeInt(self.level); stream.writeInt(self.size); stream.writeInt(self.rating); stream.writeInt(self.seasonRating); stream.writeInt(self.joinRating); stream.writeShort(self.type); stream.writeInt(self.createDate); int _emblem__UARL = self.emblem != null ? self.emblem.Length : 0; stream.writeShort((short)(_emblem__UARL & 65535)); if(_emblem__UARL > 0){for(int _i = 0; _i < _emblem__UARL; _i++){byte _self_ = self.emblem[_i]; stream.writeByte(_self_);}} BinarySerializeUtils.writeUTF(stream, self.description); stream.writeShort(self.reviewState); stream.writeInt(self.topPlace); stream.writeInt(self.prevSeasonTopPlace); int _members__olGk = self.members != null ? self.members.Length : 0; stream.writeShort((short)(_members__olGk & 65535)); if(_members__olGk > 0){for(int _i = 0; _i < _members__olGk; _i++){ClanMemberTO _self_ = self.members[_i]; stream.writeShort(1); serializer.getStructureSerializer<ClanMemberTO,ClanMemberTO>().serializeStructure(_self_, stream);}} 
        }

        public Object deserializeStructure(ChannelBuffer stream)
        {
            ClanTO self = new ClanTO();
            try
            {
  // Mirrors the write order. The arrays are always allocated from the count, so a null emblem or
  // members written as 0 comes back as an empty array, not null. The short before each member is
  // read and discarded. Each member slot takes whatever the nested deserializer returns.
  self.id = stream.readInt(); self.name = BinarySerializeUtils.readUTF(stream); self.level = stream.readInt(); self.size = stream.readInt(); self.rating = stream.readInt(); self.seasonRating = stream.readInt(); self.joinRating = stream.readInt(); short _type = stream.readShort(); self.type = _type; self.createDate = stream.readInt(); int _emblem__rJUf = stream.readUnsignedShort();byte[] _emblem_ = new byte[_emblem__rJUf]; for(int _i = 0; _i < _emblem__rJUf; _i++){_emblem_[_i] = stream.readByte();}self.emblem = _emblem_; self.description = BinarySerializeUtils.readUTF(stream); short _reviewState = stream.readShort(); self.reviewState = _reviewState; self.topPlace = stream.readInt(); self.prevSeasonTopPlace = stream.readInt(); int _members__zVld = stream.readUnsignedShort();ClanMemberTO[] _members_ = new ClanMemberTO[_members__zVld]; for(int _i = 0; _i < _members__zVld; _i++){stream.readShort();_members_[_i] = (ClanMemberTO)serializer.getStructureSerializer<ClanMemberTO,ClanMemberTO>().deserializeStructure(stream);}self.members = _members_;  return self;
            }
            catch(Exception err)
            {
                logger.error("in deserialization: " + err.ToString(), err);
                // members is assigned only after its loop finishes, so the logged ClanTO still
                // shows members as null if the failure happened anywhere in the member list.
                logger.error("self: " + self);
            }

            // Null tells the caller the record was not read, and the stream is not rewound.
            return null;
        }

        public Object deserializeStructureAndConvert(ChannelBuffer stream)
        {
            // Returns the same object, or null, typed as ClanTO.
            return (ClanTO)deserializeStructure(stream);
        }

	}
}
