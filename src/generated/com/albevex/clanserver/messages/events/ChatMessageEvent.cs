/*
 * Clan chat event holding a single ChatMessageTO. ChatMessageEventBinarySerializer fills and reads
 * its public message field.
 */
using Albevex.Serialization;

namespace generated.com.albevex.clanserver.messages.events
{
    public class ChatMessageEvent : BasicCommand
    {
        public generated.com.albevex.clanserver.messages.structures.ChatMessageTO message;
        
    
        public ChatMessageEvent()
            : base()
        {        
        }
    
        public generated.com.albevex.clanserver.messages.structures.ChatMessageTO getMessage()
        {
            return message;
        }
        
        public void setMessage(generated.com.albevex.clanserver.messages.structures.ChatMessageTO message)
        {
            this.message = message;
        }
    
        /// <summary>
        /// Renders JSON-like text for logs, passing the nested message through
        /// BinarySerializeUtils.toString.
        /// </summary>
        override public string ToString()
        {
            return "{\"COMMAND\": \"ChatMessageEvent\", \"message\": " + BinarySerializeUtils.toString(message) + "}";
        }
    }
}
