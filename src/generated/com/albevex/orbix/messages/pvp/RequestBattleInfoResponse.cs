/*
 * The reply to a battle info request. It holds a status and an error text plus three structure
 * references: a UserProfileStructure, an AttackResultPVPStructure and a SimpleProfileStructure for
 * the attacker. Each field has a get/set pair that assigns or returns it without checks. ToString
 * renders all five through BinarySerializeUtils.toString as JSON-shaped text.
 */
using System;
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;
namespace generated.com.albevex.orbix.messages.pvp {
public class RequestBattleInfoResponse : BasicCommand
    {
        
        public Int16 status;
        
        public String errors;
        
        /// <summary>
        /// userProfileStructure and attackResultPVPStructure may be null. The serializer marks each
        /// with a presence flag and restores null when reading.
        /// </summary>
        public com.albevex.orbix.model.UserProfileStructure userProfileStructure;
        
        public com.albevex.orbix.messages.structures.AttackResultPVPStructure attackResultPVPStructure;
        
        /// <summary>
        /// The serializer writes flag 1 and passes this value to the SimpleProfileStructure
        /// serializer without a null check, so how a null is handled depends on that serializer.
        /// </summary>
        public com.albevex.orbix.messages.structures.SimpleProfileStructure attackerProfileStructure;
        

        
    
	public RequestBattleInfoResponse () {}

    

   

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


    public com.albevex.orbix.model.UserProfileStructure getUserProfileStructure() {

        
        return userProfileStructure;
    }

    public void setUserProfileStructure(com.albevex.orbix.model.UserProfileStructure userProfileStructure) {
        this.userProfileStructure = userProfileStructure;

        
    }


    public com.albevex.orbix.messages.structures.AttackResultPVPStructure getAttackResultPVPStructure() {

        
        return attackResultPVPStructure;
    }

    public void setAttackResultPVPStructure(com.albevex.orbix.messages.structures.AttackResultPVPStructure attackResultPVPStructure) {
        this.attackResultPVPStructure = attackResultPVPStructure;

        
    }


    public com.albevex.orbix.messages.structures.SimpleProfileStructure getAttackerProfileStructure() {

        
        return attackerProfileStructure;
    }

    public void setAttackerProfileStructure(com.albevex.orbix.messages.structures.SimpleProfileStructure attackerProfileStructure) {
        this.attackerProfileStructure = attackerProfileStructure;

        
    }





	/// <summary>
	/// Every field, including status, goes through BinarySerializeUtils.toString, so null
	/// structures print in whatever form that helper chooses.
	/// </summary>
	public override string ToString()
	{
        return "{\"COMMAND\": \"RequestBattleInfoResponse\", " +
    "\"status\": " + BinarySerializeUtils.toString (status) + ", " +
    "\"errors\": " + BinarySerializeUtils.toString (errors) + ", " +
    "\"userProfileStructure\": " + BinarySerializeUtils.toString (userProfileStructure) + ", " +
    "\"attackResultPVPStructure\": " + BinarySerializeUtils.toString (attackResultPVPStructure) + ", " +
    "\"attackerProfileStructure\": " + BinarySerializeUtils.toString (attackerProfileStructure) + 
            "}";
   }
}
}
