/*
 * Holds a login request that names a clan by id and a host by social id plus profile id, alongside
 * the caller's protocol version, identifiers, name and session key. The fields are public, and the
 * getters and setters only read or assign them. LoginJoinRequestBinarySerializer sends the fields
 * in declared order.
 */
using Albevex.Serialization;
using UnityEngine;
using Albevex.Ported.Netty;
using Albevex.Common;
namespace generated.com.albevex.clanserver.messages.request {
public class LoginJoinRequest : BasicCommand
{
    // General access properties
    public     int protocolVersion ;
    /// <summary>
    /// A 16-bit social identifier that pairs with profileId to name the caller, just as
    /// hostSocialId pairs with hostProfileId.
    /// </summary>
    public     short socialId ;
    public     int profileId ;
    public     string socialProfileId ;
    public     string name ;
    /// <summary>
    /// Goes on the wire as given; ToString shows only whether it is null.
    /// </summary>
    public     string sessionKey ;
    /// <summary>
    /// A four-byte id, written right after the session key.
    /// </summary>
    public     int clanId ;
    /// <summary>
    /// The host is identified the same way as the caller: a 16-bit social id plus a 32-bit profile
    /// id.
    /// </summary>
    public     short hostSocialId ;
    public     int hostProfileId ;
    // General access methods
    public     int getProtocolVersion()   {
        return protocolVersion;
    
    }
    public     void setProtocolVersion(int protocolVersion)   {
            this.protocolVersion = protocolVersion;
    
    }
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
    public     string getSocialProfileId()   {
        return socialProfileId;
    
    }
    public     void setSocialProfileId(string socialProfileId)   {
            this.socialProfileId = socialProfileId;
    
    }
    public     string getName()   {
        return name;
    
    }
    public     void setName(string name)   {
            this.name = name;
    
    }
    public     string getSessionKey()   {
        return sessionKey;
    
    }
    public     void setSessionKey(string sessionKey)   {
            this.sessionKey = sessionKey;
    
    }
    public     int getClanId()   {
        return clanId;
    
    }
    public     void setClanId(int clanId)   {
            this.clanId = clanId;
    
    }
    public     short getHostSocialId()   {
        return hostSocialId;
    
    }
    public     void setHostSocialId(short hostSocialId)   {
            this.hostSocialId = hostSocialId;
    
    }
    public     int getHostProfileId()   {
        return hostProfileId;
    
    }
    public     void setHostProfileId(int hostProfileId)   {
            this.hostProfileId = hostProfileId;
    }
    public override string ToString()
    {
        // Log text, not wire data; the session key is masked.
        return "{\"COMMAND\": \"LoginJoinRequest\", \"protocolVersion\": " + protocolVersion + ", \"socialId\": " + socialId + ", \"profileId\": " + profileId + ", \"socialProfileId\": " + BinarySerializeUtils.toString(socialProfileId) + ", \"name\": " + BinarySerializeUtils.toString(name) + ", \"sessionKey\": " + (sessionKey == null ? "null" : "\"***\"") + ", \"clanId\": " + clanId + ", \"hostSocialId\": " + hostSocialId + ", \"hostProfileId\": " + hostProfileId + "}";
    }
    }
}
