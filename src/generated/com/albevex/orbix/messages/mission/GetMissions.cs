/*
 * A request command without fields; it is sent as a header with command id 111 and an empty
 * payload.
 */
namespace generated.com.albevex.orbix.messages.mission {

    using BasicCommand = Albevex.Serialization.BasicCommand;
    public class GetMissions:BasicCommand {
        public  GetMissions():base(){
        }
        public override string ToString(){
            return "{\"COMMAND\": \"GetMissions\"}";
        }
    }
}
