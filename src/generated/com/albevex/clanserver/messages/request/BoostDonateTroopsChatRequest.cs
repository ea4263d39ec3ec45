/*
 * Clan-server request with one int, timeLeft, which its serializer writes as the entire payload.
 */
using Albevex.Serialization;

namespace generated.com.albevex.clanserver.messages.request
{
    public class BoostDonateTroopsChatRequest : BasicCommand
    {
        public int timeLeft;
        
    
        public BoostDonateTroopsChatRequest()
            : base()
        {        
        }
    
        public int getTimeLeft()
        {
            return timeLeft;
        }
        
        public void setTimeLeft(int timeLeft)
        {
            this.timeLeft = timeLeft;
        }
    
        override public string ToString()
        {
            return "{\"COMMAND\": \"BoostDonateTroopsChatRequest\", \"timeLeft\": " + timeLeft + "}";
        }
    }
}
