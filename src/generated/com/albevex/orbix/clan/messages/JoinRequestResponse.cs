/*
 * Holds the reply to a join request as a single short, serviceResult. It is exposed both as a
 * public field and through a getter and setter, and ToString renders it as JSON-like text tagged
 * with the command name.
 */
using System;
using Albevex.Serialization;

namespace generated.com.albevex.orbix.clan.messages
{
    ///<summary>
    ///<p>source:JoinRequestResponse.java</p>
    ///</summary>
    public class JoinRequestResponse : BasicCommand {
        
        //////////// Members /////////////

        public short serviceResult;

        /////////// Constructors /////////
        public JoinRequestResponse() {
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
            return "{\"COMMAND\": \"JoinRequestResponse\", "
                 + "\"serviceResult\": " + BinarySerializeUtils.toString(serviceResult) + "}";
        }
    }
}
