/*
 * Holds one flag for a top-clans query; the serializer sends it as a single byte, and ToString
 * prints it as True or False.
 */
using Albevex.Serialization;
using UnityEngine;
using Albevex.Ported.Netty;
using Albevex.Common;
namespace generated.com.albevex.clanserver.messages.request {
public class TopClansRequest : BasicCommand
{
    // General access properties
    public     bool season ;
    // General access methods
    public     bool isSeason()   {
        return season;
    
    }
    public     void setSeason(bool season)   {
            this.season = season;
    }
    public override string ToString()
    {
        return "{\"COMMAND\": \"TopClansRequest\", \"season\": " + season + "}";
    }
    }
}
