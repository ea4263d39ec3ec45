/*
 * A request command that names a battle by its 64-bit battleId, with a public field, get/set
 * accessors and a JSON-shaped ToString.
 */
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;
namespace generated.com.albevex.orbix.messages.pvp {
public class RequestBattleInfo : BasicCommand
    {
        
        /// <summary>
        /// Sent as an 8-byte long, so every value in the long range comes back unchanged after a
        /// round trip.
        /// </summary>
        public long battleId;
        

        
    
	public RequestBattleInfo () {}

    

   

    public long getBattleId() {

        
        return battleId;
    }

    public void setBattleId(long battleId) {
        this.battleId = battleId;

        
    }





	public override string ToString()
	{
        return "{\"COMMAND\": \"RequestBattleInfo\", " +
    "\"battleId\": " + battleId + 
            "}";
   }
}
}
