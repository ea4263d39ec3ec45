/*
 * Wraps one AttackResultPVPStructure as a command, with a get/set pair over the public field and a
 * ToString that prints it as JSON-shaped text.
 */
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;
namespace generated.com.albevex.orbix.messages.pvp {
public class AttackResultPVE : BasicCommand
    {
        
        /// <summary>
        /// May be null; in that case its serializer writes only a 0 presence flag and no structure
        /// bytes.
        /// </summary>
        public com.albevex.orbix.messages.structures.AttackResultPVPStructure attackResult;
        

        
    
	public AttackResultPVE () {}

    

   

    public com.albevex.orbix.messages.structures.AttackResultPVPStructure getAttackResult() {

        
        return attackResult;
    }

    public void setAttackResult(com.albevex.orbix.messages.structures.AttackResultPVPStructure attackResult) {
        this.attackResult = attackResult;

        
    }





	public override string ToString()
	{
        return "{\"COMMAND\": \"AttackResultPVE\", " +
    "\"attackResult\": " + BinarySerializeUtils.toString (attackResult) + 
            "}";
   }
}
}
