/*
 * A command with a single 64-bit battleId, exposed as a public field plus get/set methods and
 * printed by ToString as JSON-shaped text.
 */
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;
namespace generated.com.albevex.orbix.messages.pvp {
public class ClosePlanetPVP : BasicCommand
    {
        
        /// <summary>
        /// Zero after construction until it is set.
        /// </summary>
        public long battleId;
        

        
    
	public ClosePlanetPVP () {}

    

   

    public long getBattleId() {

        
        return battleId;
    }

    public void setBattleId(long battleId) {
        this.battleId = battleId;

        
    }





	public override string ToString()
	{
        return "{\"COMMAND\": \"ClosePlanetPVP\", " +
    "\"battleId\": " + battleId + 
            "}";
   }
}
}
