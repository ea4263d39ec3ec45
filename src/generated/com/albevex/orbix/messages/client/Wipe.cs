/*
 * A command with no fields; its serialized form is a header alone, with payload length 0.
 */
namespace generated.com.albevex.orbix.messages.client {

    using BasicCommand = Albevex.Serialization.BasicCommand;
    public class Wipe:BasicCommand {
        public  Wipe():base(){
        }
        public override string ToString(){
            return "{\"COMMAND\": \"Wipe\"}";
        }
    }
}
