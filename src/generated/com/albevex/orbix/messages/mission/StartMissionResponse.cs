/*
 * Carries the reply to StartMission: status, errors, a 64-bit battleId and a
 * MissionPlanetStructure, in the order the serializer writes them. The getters and setters only
 * read and write the public fields.
 */
namespace generated.com.albevex.orbix.messages.mission {

    using BasicCommand = Albevex.Serialization.BasicCommand;
    using BinarySerializeUtils = Albevex.Serialization.BinarySerializeUtils;
    using MissionPlanetStructure = generated.com.albevex.orbix.messages.structures.MissionPlanetStructure;
    public class StartMissionResponse:BasicCommand {
        public short status;
        public string errors;
        public long battleId;
        /// <summary>
        /// The serializer always writes a flag of 1 for this field and passes the value straight to
        /// the structure serializer, with no null branch.
        /// </summary>
        public MissionPlanetStructure mission;
        public  StartMissionResponse():base(){
        }
        public virtual short getStatus(){
            return this.status;
        }
        public virtual void  setStatus(short status){
            this.status=status;
        }
        public virtual string getErrors(){
            return this.errors;
        }
        public virtual void  setErrors(string errors){
            this.errors=errors;
        }
        public virtual long getBattleId(){
            return this.battleId;
        }
        public virtual void  setBattleId(long battleId){
            this.battleId=battleId;
        }
        public virtual MissionPlanetStructure getMission(){
            return this.mission;
        }
        public virtual void  setMission(MissionPlanetStructure mission){
            this.mission=mission;
        }
        public override string ToString(){
            // JSON-style text used in deserialization error logs; mission is formatted by
            // BinarySerializeUtils.toString.
            return "{\"COMMAND\": \"StartMissionResponse\", " + "\"status\": " + BinarySerializeUtils.toString(status) + ", " + "\"errors\": " + BinarySerializeUtils.toString(errors) + ", " + "\"battleId\": " + this.battleId + ", " + "\"mission\": " + Albevex.Serialization.BinarySerializeUtils.toString(this.mission) + "}";
        }
    }
}
