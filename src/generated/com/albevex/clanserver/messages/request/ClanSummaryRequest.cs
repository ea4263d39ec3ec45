/*
 * Clan-server request naming a clan by clanId plus an int scope; both go over the wire as ints.
 */
using Albevex.Serialization;

namespace generated.com.albevex.clanserver.messages.request
{
    public class ClanSummaryRequest : BasicCommand
    {
        public int clanId;
        public int scope;
        
    
        public ClanSummaryRequest()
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
        public int getScope()
        {
            return scope;
        }
        
        public void setScope(int scope)
        {
            this.scope = scope;
        }
    
        /// <summary>
        /// Both fields are plain ints, so they are appended without BinarySerializeUtils
        /// formatting.
        /// </summary>
        override public string ToString()
        {
            return "{\"COMMAND\": \"ClanSummaryRequest\", \"clanId\": " + clanId + ", \"scope\": " + scope + "}";
        }
    }
}
