/*
 * Carries the reply to GetMissions: a status, an error string and an array of MissionMeta entries,
 * serialized in that order by GetMissionsResponseBinarySerializer.
 */
namespace generated.com.albevex.orbix.messages.mission {

    using BasicCommand = Albevex.Serialization.BasicCommand;
    using BinarySerializeUtils = Albevex.Serialization.BinarySerializeUtils;
    using MissionMeta = generated.com.albevex.orbix.messages.structures.MissionMeta;
    public class GetMissionsResponse:BasicCommand {
        public short status;
        public string errors;
        /// <summary>
        /// Travels as an unsigned 16-bit count followed by flagged elements; a null array comes
        /// back from deserialization as an empty array.
        /// </summary>
        public MissionMeta[] missions;
        public  GetMissionsResponse():base(){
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
        public virtual MissionMeta[] getMissions(){
            return this.missions;
        }
        public virtual void  setMissions(MissionMeta[] missions){
            this.missions=missions;
        }
        public override string ToString(){
            // JSON-style text for logs; the missions array is passed to arrayToString as object[].
            return "{\"COMMAND\": \"GetMissionsResponse\", " + "\"status\": " + BinarySerializeUtils.toString(status) + ", " + "\"errors\": " + BinarySerializeUtils.toString(errors) + ", " + "\"missions\": " + BinarySerializeUtils.arrayToString((object[])missions) + "}";
        }
    }
}
