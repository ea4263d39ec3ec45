/*
 * Holds the reply to an attack result mission: a status code, an error string, the int array
 * grantedChests and an array of award structures. Its serializer writes the fields in this
 * declared order, with each array prefixed by a 16-bit count.
 */
namespace generated.com.albevex.orbix.messages.mission {

    using BasicCommand = Albevex.Serialization.BasicCommand;
    using BinarySerializeUtils = Albevex.Serialization.BinarySerializeUtils;
    using GenericAwardStructure = generated.com.albevex.orbix.messages.structures.GenericAwardStructure;
    public class AttackResultMissionResponse:BasicCommand {
        public short status;
        public string errors;
        /// <summary>
        /// A null array is sent as count 0 and comes back as an empty array, not null.
        /// </summary>
        public int[] grantedChests;
        /// <summary>
        /// Each element is written behind a presence flag of 1. The unsigned 16-bit count limits
        /// the array to 65535 entries.
        /// </summary>
        public GenericAwardStructure[] awards;
        public  AttackResultMissionResponse():base(){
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
        public virtual int[] getGrantedChests(){
            return this.grantedChests;
        }
        public virtual void  setGrantedChests(int[] grantedChests){
            this.grantedChests=grantedChests;
        }
        public virtual GenericAwardStructure[] getAwards(){
            return this.awards;
        }
        public virtual void  setAwards(GenericAwardStructure[] awards){
            this.awards=awards;
        }
        public override string ToString(){
            // JSON-style text; awards is cast to object[] to pass it to arrayToString, while
            // grantedChests goes in as int[].
            return "{\"COMMAND\": \"AttackResultMissionResponse\", " + "\"status\": " + BinarySerializeUtils.toString(status) + ", " + "\"errors\": " + BinarySerializeUtils.toString(errors) + ", " + "\"grantedChests\": " + BinarySerializeUtils.arrayToString(this.grantedChests) + ", " + "\"awards\": " + BinarySerializeUtils.arrayToString((object[])awards) + "}";
        }
    }
}
