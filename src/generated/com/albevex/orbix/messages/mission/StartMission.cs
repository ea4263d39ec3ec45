/*
 * A command carrying one int, missionId, which StartMissionBinarySerializer sends as a four-byte
 * payload under command id 110.
 */
namespace generated.com.albevex.orbix.messages.mission {

    using BasicCommand = Albevex.Serialization.BasicCommand;
    public class StartMission:BasicCommand {
        public int missionId;
        public  StartMission():base(){
        }
        public virtual int getMissionId(){
            return this.missionId;
        }
        public virtual void  setMissionId(int missionId){
            this.missionId=missionId;
        }
        public override string ToString(){
            return "{\"COMMAND\": \"StartMission\", " + "\"missionId\": " + this.missionId + "}";
        }
    }
}
