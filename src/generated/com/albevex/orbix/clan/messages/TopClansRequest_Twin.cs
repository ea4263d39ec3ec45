/*
 * Requests the top clans list with one bool flag, season. The flag is a public field with isSeason
 * and setSeason, and ToString renders it as JSON-like text.
 */
using System;
using Albevex.Serialization;

namespace generated.com.albevex.orbix.clan.messages
{
    ///<summary>
    ///<p>source:TopClansRequest_Twin.java</p>
    ///</summary>
    public class TopClansRequest_Twin : BasicCommand {
        
        //////////// Members /////////////

        public bool season;

        /////////// Constructors /////////
        public TopClansRequest_Twin() {
        }

        ////////////// Methods ///////////

        public bool isSeason() {
            return season;
        }

        
        public void setSeason(bool season)
        {
            this.season = season;
        }

        
        public override String ToString() 
        {
            // season is appended directly, so it prints as C# bool text, True or False.
            return "{\"COMMAND\": \"TopClansRequest_Twin\", "
                 + "\"season\": " + season
                 + "}";
        }
    }
}
