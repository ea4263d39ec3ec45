/*
 * Carries a clan listing query: a search phrase, an array of short review states, and offset and
 * limit ints. Each is a public field with a matching getter and setter. ToString renders all four
 * as JSON-like text and passes reviewStates to BinarySerializeUtils.arrayToString.
 */
using System;
using Albevex.Serialization;

namespace generated.com.albevex.orbix.clan.messages
{
    ///<summary>
    ///<p>source:ListClansRequest_Twin.java</p>
    ///</summary>
    public class ListClansRequest_Twin : BasicCommand {
        
        //////////// Members /////////////

        public string searchPhrase;
        /// <summary>
        /// May be null. The serializer writes a null array as a zero count, and the deserializer
        /// then yields an empty array rather than null.
        /// </summary>
        public short[] reviewStates;
        /// <summary>
        /// offset and limit are sent as plain 32-bit ints, and this class does no range check on
        /// them.
        /// </summary>
        public int offset;
        public int limit;

        /////////// Constructors /////////
        public ListClansRequest_Twin() {
        }

        ////////////// Methods ///////////

        public string getSearchPhrase() {
            return searchPhrase;
        }

        
        public void setSearchPhrase(string searchPhrase)
        {
            this.searchPhrase = searchPhrase;
        }

        
        public short[] getReviewStates() {
            return reviewStates;
        }

        
        public void setReviewStates(short[] reviewStates)
        {
            this.reviewStates = reviewStates;
        }

        
        public int getOffset() {
            return offset;
        }

        
        public void setOffset(int offset)
        {
            this.offset = offset;
        }

        
        public int getLimit() {
            return limit;
        }

        
        public void setLimit(int limit)
        {
            this.limit = limit;
        }

        
        public override String ToString() 
        {
            return "{\"COMMAND\": \"ListClansRequest_Twin\", "
                 + "\"searchPhrase\": " + BinarySerializeUtils.toString(searchPhrase)
                 + ", \"reviewStates\": " + BinarySerializeUtils.arrayToString(reviewStates)
                 + ", \"offset\": " + offset
                 + ", \"limit\": " + limit
                 + "}";
        }
    }
}
