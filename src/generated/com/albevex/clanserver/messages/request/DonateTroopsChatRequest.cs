/*
 * Clan-server request with a single text field, written by its serializer as one UTF string.
 */
using Albevex.Serialization;

namespace generated.com.albevex.clanserver.messages.request
{
    public class DonateTroopsChatRequest : BasicCommand
    {
        public string text;
        
    
        public DonateTroopsChatRequest()
            : base()
        {        
        }
    
        public string getText()
        {
            return text;
        }
        
        public void setText(string text)
        {
            this.text = text;
        }
    
        override public string ToString()
        {
            return "{\"COMMAND\": \"DonateTroopsChatRequest\", \"text\": " + BinarySerializeUtils.toString(text) + "}";
        }
    }
}
