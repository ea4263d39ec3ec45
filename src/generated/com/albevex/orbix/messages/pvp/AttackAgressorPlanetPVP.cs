/*
 * A command carrying one int, agressorProfileId, which AttackAgressorPlanetPVPBinarySerializer
 * writes as the whole four-byte payload under command id 92.
 */
namespace generated.com.albevex.orbix.messages.pvp {

    using BasicCommand = Albevex.Serialization.BasicCommand;
    public class AttackAgressorPlanetPVP:BasicCommand {
        public int agressorProfileId;
        public  AttackAgressorPlanetPVP():base(){
        }
        public virtual int getAgressorProfileId(){
            return this.agressorProfileId;
        }
        public virtual void  setAgressorProfileId(int agressorProfileId){
            this.agressorProfileId=agressorProfileId;
        }
        public override string ToString(){
            // JSON-style text for logging.
            return "{\"COMMAND\": \"AttackAgressorPlanetPVP\", " + "\"agressorProfileId\": " + this.agressorProfileId + "}";
        }
    }
}
