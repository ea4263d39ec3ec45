/*
 * A message with no fields; ToString prints only its name, and its serializer sends just a header.
 */
using Albevex.Serialization;
using UnityEngine;
using Albevex.Ported.Netty;
using Albevex.Common;
namespace generated.com.albevex.clanserver.messages.request {
public class QuitClanRequest : BasicCommand
{
    public override string ToString()
    {
        return "{\"COMMAND\": \"QuitClanRequest\"}";
    }
    }
}
