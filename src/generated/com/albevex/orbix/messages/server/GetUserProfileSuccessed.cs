/*
 * Carries a successful profile lookup: the profile structure, the list of help entries available,
 * and two integers for help energy and its delay. The fields are public and also reachable through
 * getters and setters, and ToString renders them as a JSON-like string.
 */
using System;

using generated.com.albevex.orbix.model;
using generated.com.albevex.orbix.messages.structures;
using Albevex.Common;
using Albevex.Serialization;

namespace generated.com.albevex.orbix.messages.server {
    public class GetUserProfileSuccessed : BasicCommand  {
        /// <summary>
        /// May be null; the serializer writes a presence marker so a null profile comes back as
        /// null.
        /// </summary>
        public UserProfileStructure userProfileStructure;
    
        public HelpStructure[] needHelpAvailable;
        public int myHelpEnergy;
        public int myHelpEnergyDelay;
        
        
        public UserProfileStructure getUserProfileStructure() {
            return userProfileStructure;
        }
    
        public void setUserProfileStructure(UserProfileStructure userProfileStructure) {
            this.userProfileStructure = userProfileStructure;
        }

        public HelpStructure[] getNeedHelpAvailable() {
            return needHelpAvailable;
        }
    
        public void setNeedHelpAvailable(HelpStructure[] needHelpAvailable) {
            this.needHelpAvailable = needHelpAvailable;
        }

        public int getMyHelpEnergy() {
            return myHelpEnergy;
        }
    
        public void setMyHelpEnergy(int myHelpEnergy) {
            this.myHelpEnergy = myHelpEnergy;
        }

        public int getMyHelpEnergyDelay() {
            return myHelpEnergyDelay;
        }
    
        public void setMyHelpEnergyDelay(int myHelpEnergyDelay) {
            this.myHelpEnergyDelay = myHelpEnergyDelay;
        }
        
        /// <summary>
        /// The profile goes through BinarySerializeUtils.toString and the help list through
        /// arrayToString, while the two energy ints are appended as plain numbers.
        /// </summary>
        public override System.String ToString() {
            return "{\"COMMAND\": \"GetUserProfileSuccessed\", \"userProfileStructure\": " + BinarySerializeUtils.toString(userProfileStructure)
                + ", \"needHelpAvailable\": " + BinarySerializeUtils.arrayToString(needHelpAvailable)
                + ", \"myHelpEnergy\": " + myHelpEnergy + ", \"myHelpEnergyDelay\": " + myHelpEnergyDelay + "}";
        }
    
    }
}
