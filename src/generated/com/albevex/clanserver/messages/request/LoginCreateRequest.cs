/*
 * Holds the fields of a login that also carries clan data: the caller's protocol version, social
 * and profile identifiers, display name and session key, plus a clan name, emblem bytes,
 * description, join rating and type. It is plain data. LoginCreateRequestBinarySerializer writes
 * and reads the fields in their declared order, and ToString gives a JSON-like line for logs.
 */
using Albevex.Serialization;
using UnityEngine;
using Albevex.Ported.Netty;
using Albevex.Common;
namespace generated.com.albevex.clanserver.messages.request {
public class LoginCreateRequest : BasicCommand
{
    // General access properties
    public     int protocolVersion ;
    /// <summary>
    /// Sent as two bytes, between the two four-byte ids.
    /// </summary>
    public     short socialId ;
    public     int profileId ;
    /// <summary>
    /// The string fields go through BinarySerializeUtils.writeUTF and readUTF on the wire.
    /// </summary>
    public     string socialProfileId ;
    public     string name ;
    /// <summary>
    /// Written to the wire unchanged; only the log text hides it.
    /// </summary>
    public     string sessionKey ;
    public     string clanName ;
    /// <summary>
    /// Raw bytes sent with a 16-bit count. A null emblem is sent as zero bytes and read back as an
    /// empty array.
    /// </summary>
    public     byte[] clanEmblem ;
    public     string clanDescription ;
    /// <summary>
    /// Four bytes on the wire, between the description and type.
    /// </summary>
    public     int joinRating ;
    /// <summary>
    /// A 16-bit code, written last in the payload.
    /// </summary>
    public     short type ;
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
    public     string getClanName()   {
        return clanName;
    
    }
    public     void setClanName(string clanName)   {
            this.clanName = clanName;
    
    }
    public     byte[] getClanEmblem()   {
        return clanEmblem;
    
    }
    public     void setClanEmblem(byte[] clanEmblem)   {
            this.clanEmblem = clanEmblem;
    
    }
    public     string getClanDescription()   {
        return clanDescription;
    
    }
    public     void setClanDescription(string clanDescription)   {
            this.clanDescription = clanDescription;
    
    }
    public     int getJoinRating()   {
        return joinRating;
    
    }
    public     void setJoinRating(int joinRating)   {
            this.joinRating = joinRating;
    
    }
    public     short getType()   {
        return type;
    
    }
    public     void setType(short type)   {
            this.type = type;
    }
    public override string ToString()
    {
        // Text for logs; the session key is masked.
        return "{\"COMMAND\": \"LoginCreateRequest\", \"protocolVersion\": " + protocolVersion + ", \"socialId\": " + socialId + ", \"profileId\": " + profileId + ", \"socialProfileId\": " + BinarySerializeUtils.toString(socialProfileId) + ", \"name\": " + BinarySerializeUtils.toString(name) + ", \"sessionKey\": " + (sessionKey == null ? "null" : "\"***\"") + ", \"clanName\": " + BinarySerializeUtils.toString(clanName) + ", \"clanEmblem\": " + BinarySerializeUtils.arrayToString(clanEmblem) + ", \"clanDescription\": " + BinarySerializeUtils.toString(clanDescription) + ", \"joinRating\": " + joinRating + ", \"type\": " + BinarySerializeUtils.toString(type) + "}";
    }
    }
}
