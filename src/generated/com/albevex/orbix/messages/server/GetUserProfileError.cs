/*
 * Reports a failed profile request as a status code, an errors text and the id of the profile that
 * was asked for. The fields are public, with matching getters and setters.
 */
using System;

using Albevex.Common;
using Albevex.Serialization;

namespace generated.com.albevex.orbix.messages.server {
    public class GetUserProfileError : BasicCommand  {
        public short status;
        public string errors;
        public string userProfileId;
        
        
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

        public string getUserProfileId() {
            return userProfileId;
        }
    
        public void setUserProfileId(string userProfileId) {
            this.userProfileId = userProfileId;
        }
        
        /// <summary>
        /// Every field, the short status included, goes through BinarySerializeUtils.toString
        /// rather than direct concatenation, so how null strings appear depends on that helper.
        /// </summary>
        public override System.String ToString() {
            return "{\"COMMAND\": \"GetUserProfileError\", \"status\": " + BinarySerializeUtils.toString(status)
                + ", \"errors\": " + BinarySerializeUtils.toString(errors) + ", \"userProfileId\": " + BinarySerializeUtils.toString(userProfileId) + "}";
        }
    
    }
}
