/*
 * Holds a request to reject a clan invite, identified by clanId and by the host's hostSocialId and
 * hostProfileId. Each is a public field with a getter and setter, and ToString lists all three as
 * JSON-like text.
 */
using System;
using Albevex.Serialization;

namespace generated.com.albevex.orbix.clan.messages
{
    ///<summary>
    ///<p>source:RejectInviteRequest.java</p>
    ///</summary>
    public class RejectInviteRequest : BasicCommand {
        
        //////////// Members /////////////

        public int clanId;
        /// <summary>
        /// This short sits between the two int fields on the wire, because the serializer writes
        /// them in declaration order: clanId, hostSocialId, hostProfileId.
        /// </summary>
        public short hostSocialId;
        public int hostProfileId;

        /////////// Constructors /////////
        public RejectInviteRequest() {
        }

        ////////////// Methods ///////////

        public int getClanId() {
            return clanId;
        }

        
        public void setClanId(int clanId)
        {
            this.clanId = clanId;
        }

        
        public short getHostSocialId() {
            return hostSocialId;
        }

        
        public void setHostSocialId(short hostSocialId)
        {
            this.hostSocialId = hostSocialId;
        }

        
        public int getHostProfileId() {
            return hostProfileId;
        }

        
        public void setHostProfileId(int hostProfileId)
        {
            this.hostProfileId = hostProfileId;
        }

        
        /// <summary>
        /// All three numbers are appended directly, without going through
        /// BinarySerializeUtils.toString.
        /// </summary>
        public override String ToString() 
        {
            return "{\"COMMAND\": \"RejectInviteRequest\", "
                 + "\"clanId\": " + clanId
                 + ", \"hostSocialId\": " + hostSocialId
                 + ", \"hostProfileId\": " + hostProfileId
                 + "}";
        }
    }
}
