/*
 * A command carrying a single int, chestIndex, available as a public field or through
 * getChestIndex and setChestIndex. ToString renders it as JSON-like text, and the serializer sends
 * it as a four-byte int after the header.
 */
using System;
using Albevex.Serialization;

namespace generated.com.albevex.orbix.messages.client
{
    ///<summary>
    ///<p>source:BoostOpenChest.java</p>
    ///</summary>
    public class BoostOpenChest : BasicCommand {
        
        //////////// Members /////////////

        public int chestIndex;

        /////////// Constructors /////////
        public BoostOpenChest() {
        }

        ////////////// Methods ///////////

        public int getChestIndex() {
            return chestIndex;
        }

        
        public void setChestIndex(int chestIndex)
        {
            this.chestIndex = chestIndex;
        }

        
        public override String ToString() 
        {
            return "{\"COMMAND\": \"BoostOpenChest\", "
                 + "\"chestIndex\": " + chestIndex
                 + "}";
        }
    }
}
