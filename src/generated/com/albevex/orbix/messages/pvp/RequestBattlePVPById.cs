/*
 * A command carrying a single text identifier, stringId, with get/set accessors and a ToString
 * that formats it through BinarySerializeUtils.toString.
 */
using System;
using Albevex.Common;
using Albevex.Ported.Netty;
using Albevex.Serialization;
namespace generated.com.albevex.orbix.messages.pvp {
public class RequestBattlePVPById : BasicCommand
    {
        
        /// <summary>
        /// Written and read through BinarySerializeUtils writeUTF/readUTF, so its size in bytes
        /// varies with the text.
        /// </summary>
        public String stringId;
        

        
    
	public RequestBattlePVPById () {}

    

   

    public String getStringId() {

        
        return stringId;
    }

    public void setStringId(String stringId) {
        this.stringId = stringId;

        
    }





	public override string ToString()
	{
        return "{\"COMMAND\": \"RequestBattlePVPById\", " +
    "\"stringId\": " + BinarySerializeUtils.toString (stringId) + 
            "}";
   }
}
}
