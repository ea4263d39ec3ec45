/*
 * Clan-server invitation naming the clan by clanId and the invitee by a short socialId and an int
 * profileId.
 */
using Albevex.Serialization;

namespace generated.com.albevex.clanserver.messages.request
{
    public class InviteToClanRequest : BasicCommand
    {
        public int clanId;
        public short socialId;
        public int profileId;
        
    
        public InviteToClanRequest()
            : base()
        {        
        }
    
        public int getClanId()
        {
            return clanId;
        }
        
        public void setClanId(int clanId)
        {
            this.clanId = clanId;
        }
        public short getSocialId()
        {
            return socialId;
        }
        
        public void setSocialId(short socialId)
        {
            this.socialId = socialId;
        }
        public int getProfileId()
        {
            return profileId;
        }
        
        public void setProfileId(int profileId)
        {
            this.profileId = profileId;
        }
    
        override public string ToString()
        {
            // Fields are printed in wire order, with the numbers appended as plain text.
            return "{\"COMMAND\": \"InviteToClanRequest\", \"clanId\": " + clanId + ", \"socialId\": " + socialId + ", \"profileId\": " + profileId + "}";
        }
    }
}
