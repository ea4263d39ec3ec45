/*
 * Holds the reply data for a planet attack: a status code, an error text, two UserProfileStructure
 * values and three int counters. Each public field has a matching get/set pair that reads or
 * assigns it directly. ToString renders every field as JSON-shaped text for logging.
 */
using System;
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;
namespace generated.com.albevex.orbix.messages.pvp {
public class AttackPlanetPVPResponse : BasicCommand
    {
        
        /// <summary>
        /// Declared as Int16, while getStatus and setStatus use short, which is the same type under
        /// its C# alias.
        /// </summary>
        public Int16 status;
        
        public String errors;
        
        /// <summary>
        /// The reference fields are null after the parameterless constructor and stay null until
        /// they are set.
        /// </summary>
        public com.albevex.orbix.model.UserProfileStructure profile;
        
        public com.albevex.orbix.model.UserProfileStructure enemyProfile;
        
        /// <summary>
        /// Declared int, unlike the long battleId of AttackPlanetPVP and RequestBattlePVPResponse,
        /// so assigning either of those to it needs an explicit narrowing cast.
        /// </summary>
        public int battleId;
        
        public int winCups;
        
        public int defeatCups;
        

        
    
	public AttackPlanetPVPResponse () {}

    

   

    public short getStatus() {

        
        return status;
    }

    public void setStatus(short status) {
        this.status = status;

        
    }


    public String getErrors() {

        
        return errors;
    }

    public void setErrors(String errors) {
        this.errors = errors;

        
    }


    public com.albevex.orbix.model.UserProfileStructure getProfile() {

        
        return profile;
    }

    public void setProfile(com.albevex.orbix.model.UserProfileStructure profile) {
        this.profile = profile;

        
    }


    public com.albevex.orbix.model.UserProfileStructure getEnemyProfile() {

        
        return enemyProfile;
    }

    public void setEnemyProfile(com.albevex.orbix.model.UserProfileStructure enemyProfile) {
        this.enemyProfile = enemyProfile;

        
    }


    public int getBattleId() {

        
        return battleId;
    }

    public void setBattleId(int battleId) {
        this.battleId = battleId;

        
    }


    public int getWinCups() {

        
        return winCups;
    }

    public void setWinCups(int winCups) {
        this.winCups = winCups;

        
    }


    public int getDefeatCups() {

        
        return defeatCups;
    }

    public void setDefeatCups(int defeatCups) {
        this.defeatCups = defeatCups;

        
    }





	/// <summary>
	/// status, errors and both profiles go through BinarySerializeUtils.toString, while the three
	/// ints are appended by plain concatenation. The result is one line that begins with the
	/// COMMAND name.
	/// </summary>
	public override string ToString()
	{
        return "{\"COMMAND\": \"AttackPlanetPVPResponse\", " +
    "\"status\": " + BinarySerializeUtils.toString (status) + ", " +
    "\"errors\": " + BinarySerializeUtils.toString (errors) + ", " +
    "\"profile\": " + BinarySerializeUtils.toString (profile) + ", " +
    "\"enemyProfile\": " + BinarySerializeUtils.toString (enemyProfile) + ", " +
    "\"battleId\": " + battleId + ", " +
    "\"winCups\": " + winCups + ", " +
    "\"defeatCups\": " + defeatCups + 
            "}";
   }
}
}
