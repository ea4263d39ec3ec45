/*
 * Reports a successful clan join with the clan's clanId and clanName as public fields, each with a
 * getter and setter. ToString builds JSON-like text naming the command; it passes clanName through
 * BinarySerializeUtils.toString and appends clanId directly.
 */
using System;
using Albevex.Serialization;

namespace generated.com.albevex.orbix.clan.messages
{
    ///<summary>
    ///<p>source:SuccessJoinResponse.java</p>
    ///</summary>
    public class SuccessJoinResponse : BasicCommand {
        
        //////////// Members /////////////

        public int clanId;
        /// <summary>
        /// Written after clanId with BinarySerializeUtils.writeUTF, so its wire size depends on
        /// that helper rather than on a fixed width.
        /// </summary>
        public string clanName;

        /////////// Constructors /////////
        public SuccessJoinResponse() {
        }

        ////////////// Methods ///////////

        public int getClanId() {
            return clanId;
        }

        
        public void setClanId(int clanId)
        {
            this.clanId = clanId;
        }

        
        public string getClanName() {
            return clanName;
        }

        
        public void setClanName(string clanName)
        {
            this.clanName = clanName;
        }

        
        public override String ToString() 
        {
            return "{\"COMMAND\": \"SuccessJoinResponse\", "
                 + "\"clanId\": " + clanId
                 + ", \"clanName\": " + BinarySerializeUtils.toString(clanName)
                 + "}";
        }
    }
}
