/*
 * Carries one text field for a chat post; it is sent as a single UTF string, and ToString echoes
 * it for logs.
 */
using Albevex.Serialization;
using UnityEngine;
using Albevex.Ported.Netty;
using Albevex.Common;
namespace generated.com.albevex.clanserver.messages.request {
public class PostToChatRequest : BasicCommand
{
    // General access properties
    public     string text ;
    // General access methods
    public     string getText()   {
        return text;
    
    }
    public     void setText(string text)   {
            this.text = text;
    }
    public override string ToString()
    {
        return "{\"COMMAND\": \"PostToChatRequest\", \"text\": " + BinarySerializeUtils.toString(text) + "}";
    }
    }
}
