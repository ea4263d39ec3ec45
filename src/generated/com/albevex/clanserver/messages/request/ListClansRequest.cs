/*
 * Holds the parameters of a clan listing query: a search phrase, a set of review-state codes, and
 * an offset and limit for paging. The matching serializer writes and reads these fields in
 * declaration order, and ToString renders them as JSON-like text for logs.
 */
using Albevex.Serialization;
using UnityEngine;
using Albevex.Ported.Netty;
using Albevex.Common;
namespace generated.com.albevex.clanserver.messages.request {
public class ListClansRequest : BasicCommand
{
    // General access properties
    public     string searchPhrase ;
    /// <summary>
    /// Review-state codes travel as 16-bit values. A null array goes out as an empty list and comes
    /// back as a zero-length array, not null.
    /// </summary>
    public     short[] reviewStates ;
    public     int offset ;
    public     int limit ;
    // General access methods
    public     string getSearchPhrase()   {
        return searchPhrase;
    
    }
    public     void setSearchPhrase(string searchPhrase)   {
            this.searchPhrase = searchPhrase;
    
    }
    public     short[] getReviewStates()   {
        return reviewStates;
    
    }
    public     void setReviewStates(short[] reviewStates)   {
            this.reviewStates = reviewStates;
    
    }
    public     int getOffset()   {
        return offset;
    
    }
    public     void setOffset(int offset)   {
            this.offset = offset;
    
    }
    public     int getLimit()   {
        return limit;
    
    }
    public     void setLimit(int limit)   {
            this.limit = limit;
    }
    public override string ToString()
    {
        return "{\"COMMAND\": \"ListClansRequest\", \"searchPhrase\": " + BinarySerializeUtils.toString(searchPhrase) + ", \"reviewStates\": " + BinarySerializeUtils.arrayToString(reviewStates) + ", \"offset\": " + offset + ", \"limit\": " + limit + "}";
    }
    }
}
