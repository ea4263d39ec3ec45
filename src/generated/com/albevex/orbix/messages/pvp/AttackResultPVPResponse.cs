/*
 * Carries the reply to an attack result: a status, an error text, a chest type number and a cup
 * count. Each is a public field with direct get/set accessors. ToString prints all four as
 * JSON-shaped text, formatting status and errors with BinarySerializeUtils.toString.
 */
using System;
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;
namespace generated.com.albevex.orbix.messages.pvp {
public class AttackResultPVPResponse : BasicCommand
    {
        
        /// <summary>
        /// Written and read as a 2-byte short at the start of the body, before errors.
        /// </summary>
        public Int16 status;
        
        public String errors;
        
        /// <summary>
        /// chestTypeId and cups are each 4-byte ints on the wire, written after the variable-length
        /// errors text.
        /// </summary>
        public int chestTypeId;
        
        public int cups;
        

        
    
	public AttackResultPVPResponse () {}

    

   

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


    public int getChestTypeId() {

        
        return chestTypeId;
    }

    public void setChestTypeId(int chestTypeId) {
        this.chestTypeId = chestTypeId;

        
    }


    public int getCups() {

        
        return cups;
    }

    public void setCups(int cups) {
        this.cups = cups;

        
    }





	public override string ToString()
	{
        return "{\"COMMAND\": \"AttackResultPVPResponse\", " +
    "\"status\": " + BinarySerializeUtils.toString (status) + ", " +
    "\"errors\": " + BinarySerializeUtils.toString (errors) + ", " +
    "\"chestTypeId\": " + chestTypeId + ", " +
    "\"cups\": " + cups + 
            "}";
   }
}
}
