/*
 * Answers a request to help a friend with a status code, an errors text and a flag telling whether
 * the help took effect. The fields are public, with getters and setters.
 */
using System;

using Albevex.Common;
using Albevex.Serialization;

namespace generated.com.albevex.orbix.messages.server {
    public class HelpFriendResponse : BasicCommand  {
        public short status;
        public string errors;
        public bool helpWasApplied;
        
        
        public short getStatus() {
            return status;
        }
    
        public void setStatus(short status) {
            this.status = status;
        }

        public string getErrors() {
            return errors;
        }
    
        public void setErrors(string errors) {
            this.errors = errors;
        }

        public bool isHelpWasApplied() {
            return helpWasApplied;
        }
    
        public void setHelpWasApplied(bool helpWasApplied) {
            this.helpWasApplied = helpWasApplied;
        }
        
        /// <summary>
        /// helpWasApplied is concatenated directly, so it prints as the .NET True or False rather
        /// than in lowercase.
        /// </summary>
        public override System.String ToString() {
            return "{\"COMMAND\": \"HelpFriendResponse\", \"status\": " + BinarySerializeUtils.toString(status)
                + ", \"errors\": " + BinarySerializeUtils.toString(errors) + ", \"helpWasApplied\": " + helpWasApplied + "}";
        }
    
    }
}
