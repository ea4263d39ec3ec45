/*
 * A command with no fields, so its only behaviour is a ToString that yields the command name as
 * JSON-like text. Its serializer sends a header with zero payload length.
 */
using System;
using Albevex.Serialization;

namespace generated.com.albevex.orbix.messages.client
{
    ///<summary>
    ///<p>source:ActivateCore.java</p>
    ///</summary>
    public class ActivateCore : BasicCommand {
        
        //////////// Members /////////////

        /////////// Constructors /////////
        public ActivateCore() {
        }

        ////////////// Methods ///////////

        
        public override String ToString() 
        {
            return "{\"COMMAND\": \"ActivateCore\""
                 + "}";
        }
    }
}
