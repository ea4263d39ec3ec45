/*
 * A command with no fields, built by its parameterless constructor; its ToString prints only its
 * name as JSON-shaped text.
 */
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;
namespace generated.com.albevex.orbix.messages.pvp {
public class RequestBattlePVP : BasicCommand
    {
        

        
    
	public RequestBattlePVP () {}

    





	public override string ToString()
	{
        return "{\"COMMAND\": \"RequestBattlePVP\"" + 
            "}";
   }
}
}
