/*
 * Holds the reply to AttackAgressorPlanetPVP: status and errors, two optional user profile
 * structures, a 64-bit battleId and two int cup counts. The wire order comes from the serializer,
 * which writes these fields in the order declared here.
 */
namespace generated.com.albevex.orbix.messages.pvp {

    using BasicCommand = Albevex.Serialization.BasicCommand;
    using BinarySerializeUtils = Albevex.Serialization.BinarySerializeUtils;
    using UserProfileStructure = generated.com.albevex.orbix.model.UserProfileStructure;
    public class AttackAgressorPlanetPVPResponse:BasicCommand {
        public short status;
        public string errors;
        /// <summary>
        /// Either profile may be null. Each is sent behind its own 16-bit presence flag and comes
        /// back null when that flag is 0.
        /// </summary>
        public UserProfileStructure profile;
        public UserProfileStructure enemyProfile;
        /// <summary>
        /// Sent as eight bytes after both profiles.
        /// </summary>
        public long battleId;
        /// <summary>
        /// winCups and defeatCups follow battleId as two four-byte ints, with winCups first.
        /// </summary>
        public int winCups;
        public int defeatCups;
        public  AttackAgressorPlanetPVPResponse():base(){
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
        public virtual UserProfileStructure getProfile(){
            return this.profile;
        }
        public virtual void  setProfile(UserProfileStructure profile){
            this.profile=profile;
        }
        public virtual UserProfileStructure getEnemyProfile(){
            return this.enemyProfile;
        }
        public virtual void  setEnemyProfile(UserProfileStructure enemyProfile){
            this.enemyProfile=enemyProfile;
        }
        public virtual long getBattleId(){
            return this.battleId;
        }
        public virtual void  setBattleId(long battleId){
            this.battleId=battleId;
        }
        public virtual int getWinCups(){
            return this.winCups;
        }
        public virtual void  setWinCups(int winCups){
            this.winCups=winCups;
        }
        public virtual int getDefeatCups(){
            return this.defeatCups;
        }
        public virtual void  setDefeatCups(int defeatCups){
            this.defeatCups=defeatCups;
        }
        public override string ToString(){
            // JSON-style text listing every field; both profiles are formatted through
            // BinarySerializeUtils.toString. The deserializer logs this text when decoding fails.
            return "{\"COMMAND\": \"AttackAgressorPlanetPVPResponse\", " + "\"status\": " + BinarySerializeUtils.toString(status) + ", " + "\"errors\": " + BinarySerializeUtils.toString(errors) + ", " + "\"profile\": " + Albevex.Serialization.BinarySerializeUtils.toString(this.profile) + ", " + "\"enemyProfile\": " + Albevex.Serialization.BinarySerializeUtils.toString(this.enemyProfile) + ", " + "\"battleId\": " + this.battleId + ", " + "\"winCups\": " + this.winCups + ", " + "\"defeatCups\": " + this.defeatCups + "}";
        }
    }
}
