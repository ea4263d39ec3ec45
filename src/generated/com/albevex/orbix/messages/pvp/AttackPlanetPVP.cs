/*
 * A command carrying one 64-bit battleId; the getter and setter just read and write the public
 * field, and ToString renders it as JSON-style text.
 */
namespace generated.com.albevex.orbix.messages.pvp {

    using BasicCommand = Albevex.Serialization.BasicCommand;
    public class AttackPlanetPVP:BasicCommand {
        public long battleId;
        public  AttackPlanetPVP():base(){
        }
        public virtual long getBattleId(){
            return this.battleId;
        }
        public virtual void  setBattleId(long battleId){
            this.battleId=battleId;
        }
        public override string ToString(){
            return "{\"COMMAND\": \"AttackPlanetPVP\", " + "\"battleId\": " + this.battleId + "}";
        }
    }
}
