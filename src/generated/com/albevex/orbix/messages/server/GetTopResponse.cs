/*
 * Holds a rating list with the current place and the previous place. The fields are public,
 * mirrored by getters and setters, and ToString renders them as a JSON-like string.
 */
using System;

using generated.com.albevex.orbix.messages.structures;
using Albevex.Common;
using Albevex.Serialization;

namespace generated.com.albevex.orbix.messages.server {
    public class GetTopResponse : BasicCommand  {
        public int place;
        public int oldPlace;
        public RatingProfileStructure[] top;
        
        
        public int getPlace() {
            return place;
        }
    
        public void setPlace(int place) {
            this.place = place;
        }

        public int getOldPlace() {
            return oldPlace;
        }
    
        public void setOldPlace(int oldPlace) {
            this.oldPlace = oldPlace;
        }

        public RatingProfileStructure[] getTop() {
            return top;
        }
    
        public void setTop(RatingProfileStructure[] top) {
            this.top = top;
        }
        
        /// <summary>
        /// place and oldPlace print as plain numbers, and the top array goes through
        /// BinarySerializeUtils.arrayToString.
        /// </summary>
        public override System.String ToString() {
            return "{\"COMMAND\": \"GetTopResponse\", \"place\": " + place + ", \"oldPlace\": " + oldPlace
                + ", \"top\": " + BinarySerializeUtils.arrayToString(top) + "}";
        }
    
    }
}
