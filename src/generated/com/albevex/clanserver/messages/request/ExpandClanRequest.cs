/*
 * Clan-server request carrying one int level, which is the whole payload.
 */
using Albevex.Serialization;

namespace generated.com.albevex.clanserver.messages.request
{
    public class ExpandClanRequest : BasicCommand
    {
        public int level;
        
    
        public ExpandClanRequest()
            : base()
        {        
        }
    
        public int getLevel()
        {
            return level;
        }
        
        public void setLevel(int level)
        {
            this.level = level;
        }
    
        override public string ToString()
        {
            return "{\"COMMAND\": \"ExpandClanRequest\", \"level\": " + level + "}";
        }
    }
}
