/*
 * Clan-server request identifying a member by a short socialId and an int profileId.
 */
using Albevex.Serialization;

namespace generated.com.albevex.clanserver.messages.request
{
    public class ExpelFromClanRequest : BasicCommand
    {
        public short socialId;
        public int profileId;
        
    
        public ExpelFromClanRequest()
            : base()
        {        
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
            // Both numbers are appended directly, in the same order the serializer writes them.
            return "{\"COMMAND\": \"ExpelFromClanRequest\", \"socialId\": " + socialId + ", \"profileId\": " + profileId + "}";
        }
    }
}
