/*
 * Holds the result of rejecting a clan invite as a single short, serviceResult. It is readable
 * through the public field or through the getter and setter, and ToString renders it as JSON-like
 * text that names the command.
 */
using System;
using Albevex.Serialization;

namespace generated.com.albevex.orbix.clan.messages
{
    ///<summary>
    ///<p>source:RejectInviteResponse.java</p>
    ///</summary>
    public class RejectInviteResponse : BasicCommand {
        
        //////////// Members /////////////

        public short serviceResult;

        /////////// Constructors /////////
        public RejectInviteResponse() {
        }

        ////////////// Methods ///////////

        public short getServiceResult() {
            return serviceResult;
        }

        
        public void setServiceResult(short serviceResult)
        {
            this.serviceResult = serviceResult;
        }

        
        public override String ToString() 
        {
            return "{\"COMMAND\": \"RejectInviteResponse\", "
                 + "\"serviceResult\": " + BinarySerializeUtils.toString(serviceResult) + "}";
        }
    }
}
