/*
 * Holds a request that names a member by 16-bit social id and profile id, together with a target
 * rank code. The serializer sends these three values, and ToString formats them for logs.
 */
using Albevex.Serialization;
using UnityEngine;
using Albevex.Ported.Netty;
using Albevex.Common;
namespace generated.com.albevex.clanserver.messages.request {
public class LowerInRankRequest : BasicCommand
{
    // General access properties
    public     short socialId ;
    public     int profileId ;
    /// <summary>
    /// The rank as a 16-bit code; in the frame it follows the profile id.
    /// </summary>
    public     short targetRank ;
    // General access methods
    public     short getSocialId()   {
        return socialId;
    
    }
    public     void setSocialId(short socialId)   {
            this.socialId = socialId;
    
    }
    public     int getProfileId()   {
        return profileId;
    
    }
    public     void setProfileId(int profileId)   {
            this.profileId = profileId;
    
    }
    public     short getTargetRank()   {
        return targetRank;
    
    }
    public     void setTargetRank(short targetRank)   {
            this.targetRank = targetRank;
    }
    public override string ToString()
    {
        return "{\"COMMAND\": \"LowerInRankRequest\", \"socialId\": " + socialId + ", \"profileId\": " + profileId + ", \"targetRank\": " + BinarySerializeUtils.toString(targetRank) + "}";
    }
    }
}
