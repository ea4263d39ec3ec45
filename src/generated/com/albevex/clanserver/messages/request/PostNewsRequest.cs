/*
 * Carries one text field for a news post; the serializer sends it as a single UTF string, and
 * ToString shows it for logs.
 */
using Albevex.Serialization;
using UnityEngine;
using Albevex.Ported.Netty;
using Albevex.Common;
namespace generated.com.albevex.clanserver.messages.request {
public class PostNewsRequest : BasicCommand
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
        return "{\"COMMAND\": \"PostNewsRequest\", \"text\": " + BinarySerializeUtils.toString(text) + "}";
    }
    }
}
