/*
 * Clan-server request answering a join: the accept decision plus the profile's numeric id, name
 * and social id, as public fields with accessors.
 */
using Albevex.Serialization;

namespace generated.com.albevex.clanserver.messages.request
{
    public class ConfirmJoinRequest : BasicCommand
    {
        /// <summary>
        /// Goes on the wire as one byte, and any nonzero byte reads back as true.
        /// </summary>
        public bool accept;
        public int profileId;
        public string profileName;
        public string socialProfileId;
        
    
        public ConfirmJoinRequest()
            : base()
        {        
        }
    
        public bool isAccept()
        {
            return accept;
        }
        
        public void setAccept(bool accept)
        {
            this.accept = accept;
        }
        public int getProfileId()
        {
            return profileId;
        }
        
        public void setProfileId(int profileId)
        {
            this.profileId = profileId;
        }
        public string getProfileName()
        {
            return profileName;
        }
        
        public void setProfileName(string profileName)
        {
            this.profileName = profileName;
        }
        public string getSocialProfileId()
        {
            return socialProfileId;
        }
        
        public void setSocialProfileId(string socialProfileId)
        {
            this.socialProfileId = socialProfileId;
        }
    
        override public string ToString()
        {
            // accept is concatenated directly, so it prints as C#'s True or False rather than
            // JSON's lowercase literals; the two strings go through toString.
            return "{\"COMMAND\": \"ConfirmJoinRequest\", \"accept\": " + accept + ", \"profileId\": " + profileId + ", \"profileName\": " + BinarySerializeUtils.toString(profileName) + ", \"socialProfileId\": " + BinarySerializeUtils.toString(socialProfileId) + "}";
        }
    }
}
