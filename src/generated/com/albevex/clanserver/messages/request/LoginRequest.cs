/*
 * Plain login message holding a protocol version, a 16-bit social id, a profile id, a social
 * profile string, a display name and a session key. LoginRequestBinarySerializer sends the fields
 * in this order, and ToString builds a JSON-like line for logs.
 */
using Albevex.Serialization;
using UnityEngine;
using Albevex.Ported.Netty;
using Albevex.Common;
namespace generated.com.albevex.clanserver.messages.request {
public class LoginRequest : BasicCommand
{
    // General access properties
    public     int protocolVersion ;
    /// <summary>
    /// Two bytes on the wire, between the two four-byte ids.
    /// </summary>
    public     short socialId ;
    public     int profileId ;
    /// <summary>
    /// A textual id, written with writeUTF right after profileId.
    /// </summary>
    public     string socialProfileId ;
    public     string name ;
    public     string sessionKey ;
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
    public override string ToString()
    {
        // The session key appears only as "***" or null, so this text never contains the key
        // itself; the other strings go through BinarySerializeUtils.toString.
        return "{\"COMMAND\": \"LoginRequest\", \"protocolVersion\": " + protocolVersion + ", \"socialId\": " + socialId + ", \"profileId\": " + profileId + ", \"socialProfileId\": " + BinarySerializeUtils.toString(socialProfileId) + ", \"name\": " + BinarySerializeUtils.toString(name) + ", \"sessionKey\": " + (sessionKey == null ? "null" : "\"***\"") + "}";
    }
    }
}
