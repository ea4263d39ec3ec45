/*
 * Has the same shape as AttackResultPVE, with one AttackResultPVPStructure field, get/set
 * accessors and a JSON-shaped ToString. It is a separate type, so it has its own serializer and
 * header constant.
 */
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;
namespace generated.com.albevex.orbix.messages.pvp {
public class AttackResultPVP : BasicCommand
    {
        
        /// <summary>
        /// Null is allowed and comes back as null after a round trip, through the presence flag.
        /// </summary>
        public com.albevex.orbix.messages.structures.AttackResultPVPStructure attackResult;
        

        
    
	public AttackResultPVP () {}

    

   

    public com.albevex.orbix.messages.structures.AttackResultPVPStructure getAttackResult() {

        
        return attackResult;
    }

    public void setAttackResult(com.albevex.orbix.messages.structures.AttackResultPVPStructure attackResult) {
        this.attackResult = attackResult;

        
    }





	public override string ToString()
	{
        return "{\"COMMAND\": \"AttackResultPVP\", " +
    "\"attackResult\": " + BinarySerializeUtils.toString (attackResult) + 
            "}";
   }
}
}
