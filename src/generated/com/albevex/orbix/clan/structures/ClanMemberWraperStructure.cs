/*
 * Plain data holder for one clan entry: rank, clanId, clanName, clanEmblem bytes,
 * seasonClanRating, reviewState and prevSeasonTopPlace. Each is a public field with a getter and
 * setter. ClanMemberWraperBinarySerializer reads and writes the structure only through those
 * getters and setters, in the order the fields are declared. ToString renders every field as
 * JSON-like text; it routes the shorts, the name and the emblem array through BinarySerializeUtils
 * helpers and appends the ints directly.
 */
using System;
using Albevex.Serialization;

namespace generated.com.albevex.orbix.clan.structures
{
    ///<summary>
    ///<p>source:ClanMemberWraper.java</p>
    ///</summary>
    public class ClanMemberWraperStructure : BasicStructure {
        
        //////////// Members /////////////

        public short rank;
        public int clanId;
        public string clanName;
        /// <summary>
        /// Held by reference: getClanEmblem and setClanEmblem hand over the same array, so changes
        /// a caller makes to it show up here. Null is allowed and serializes as an empty emblem.
        /// </summary>
        public byte[] clanEmblem;
        public int seasonClanRating;
        /// <summary>
        /// Stored and sent as a signed short, so values above 32767 cannot be represented.
        /// </summary>
        public short reviewState;
        public int prevSeasonTopPlace;

        /////////// Constructors /////////
        public ClanMemberWraperStructure() {
        }

        ////////////// Methods ///////////

        public short getRank() {
            return rank;
        }

        
        public void setRank(short rank)
        {
            this.rank = rank;
        }

        
        public int getClanId() {
            return clanId;
        }

        
        public void setClanId(int clanId)
        {
            this.clanId = clanId;
        }

        
        public string getClanName() {
            return clanName;
        }

        
        public void setClanName(string clanName)
        {
            this.clanName = clanName;
        }

        
        public byte[] getClanEmblem() {
            return clanEmblem;
        }

        
        public void setClanEmblem(byte[] clanEmblem)
        {
            this.clanEmblem = clanEmblem;
        }

        
        public int getSeasonClanRating() {
            return seasonClanRating;
        }

        
        public void setSeasonClanRating(int seasonClanRating)
        {
            this.seasonClanRating = seasonClanRating;
        }

        
        public short getReviewState() {
            return reviewState;
        }

        
        public void setReviewState(short reviewState)
        {
            this.reviewState = reviewState;
        }

        
        public int getPrevSeasonTopPlace() {
            return prevSeasonTopPlace;
        }

        
        public void setPrevSeasonTopPlace(int prevSeasonTopPlace)
        {
            this.prevSeasonTopPlace = prevSeasonTopPlace;
        }

        
        /// <summary>
        /// Fields are printed in declaration order, which is also their wire order.
        /// </summary>
        public override String ToString() 
        {
            return "{\"rank\": " + BinarySerializeUtils.toString(rank)
                 + ", \"clanId\": " + clanId
                 + ", \"clanName\": " + BinarySerializeUtils.toString(clanName)
                 + ", \"clanEmblem\": " + BinarySerializeUtils.arrayToString(clanEmblem)
                 + ", \"seasonClanRating\": " + seasonClanRating
                 + ", \"reviewState\": " + BinarySerializeUtils.toString(reviewState)
                 + ", \"prevSeasonTopPlace\": " + prevSeasonTopPlace
                 + "}";
        }
    }
}
