/*
 * The reply to a close request, holding only a status code and an error text, each with direct
 * get/set accessors. ToString formats both through BinarySerializeUtils.toString into JSON-shaped
 * text.
 */
using System;
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;
namespace generated.com.albevex.orbix.messages.pvp {
public class ClosePlanetPVPResponse : BasicCommand
    {
        
        public Int16 status;
        
        /// <summary>
        /// May be null; how a null is written is left to BinarySerializeUtils.writeUTF.
        /// </summary>
        public String errors;
        

        
    
	public ClosePlanetPVPResponse () {}

    

   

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





	public override string ToString()
	{
        return "{\"COMMAND\": \"ClosePlanetPVPResponse\", " +
    "\"status\": " + BinarySerializeUtils.toString (status) + ", " +
    "\"errors\": " + BinarySerializeUtils.toString (errors) + 
            "}";
   }
}
}
