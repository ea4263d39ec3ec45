/*
 * Holds the fields of a mission attack result command: a mission id, an optional attack result
 * structure and a boss completion flag. AttackResultMissionBinarySerializer writes them in the
 * order declared here.
 */
namespace generated.com.albevex.orbix.messages.mission {

    using BasicCommand = Albevex.Serialization.BasicCommand;
    using AttackResultPVPStructure = generated.com.albevex.orbix.messages.structures.AttackResultPVPStructure;
    public class AttackResultMission:BasicCommand {
        public int missionId;
        /// <summary>
        /// May be null; the serializer then writes a 0 flag and the deserializer restores null.
        /// </summary>
        public AttackResultPVPStructure attackResult;
        /// <summary>
        /// Travels as one byte: 255 for true and 0 for false.
        /// </summary>
        public bool bossMissionComplete;
        public  AttackResultMission():base(){
        }
        public virtual int getMissionId(){
            return this.missionId;
        }
        public virtual void  setMissionId(int missionId){
            this.missionId=missionId;
        }
        public virtual AttackResultPVPStructure getAttackResult(){
            return this.attackResult;
        }
        public virtual void  setAttackResult(AttackResultPVPStructure attackResult){
            this.attackResult=attackResult;
        }
        public virtual bool isBossMissionComplete(){
            return this.bossMissionComplete;
        }
        public virtual void  setBossMissionComplete(bool bossMissionComplete){
            this.bossMissionComplete=bossMissionComplete;
        }
        /// <summary>
        /// JSON-style text for logging; attackResult is passed to BinarySerializeUtils.toString
        /// even when it is null.
        /// </summary>
        public override string ToString(){
            return "{\"COMMAND\": \"AttackResultMission\", " + "\"missionId\": " + this.missionId + ", " + "\"attackResult\": " + Albevex.Serialization.BinarySerializeUtils.toString(this.attackResult) + ", " + "\"bossMissionComplete\": " + this.bossMissionComplete + "}";
        }
    }
}
