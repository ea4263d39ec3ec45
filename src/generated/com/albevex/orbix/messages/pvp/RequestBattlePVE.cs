/*
 * A command with no fields: it has only a parameterless constructor and a ToString that prints its
 * name as JSON-shaped text.
 */
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;
namespace generated.com.albevex.orbix.messages.pvp {
public class RequestBattlePVE : BasicCommand
    {
        

        
    
	public RequestBattlePVE () {}

    





	public override string ToString()
	{
        return "{\"COMMAND\": \"RequestBattlePVE\"" + 
            "}";
   }
}
}
