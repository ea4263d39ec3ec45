/*
 * Carries one page of friend profiles and the index of that page. The fields are public and also
 * reachable through getters and setters, and ToString renders them as a JSON-like string for
 * logging.
 */
using System;

using generated.com.albevex.orbix.messages.structures;
using Albevex.Common;
using Albevex.Serialization;

namespace generated.com.albevex.orbix.messages.server {
    public class GetFriendListPageResponse : BasicCommand  {
        public int pageIndex;
        public FriendProfileStructure[] friendProfileStructures;
        
        
        public int getPageIndex() {
            return pageIndex;
        }
    
        public void setPageIndex(int pageIndex) {
            this.pageIndex = pageIndex;
        }

        public FriendProfileStructure[] getFriendProfileStructures() {
            return friendProfileStructures;
        }
    
        public void setFriendProfileStructures(FriendProfileStructure[] friendProfileStructures) {
            this.friendProfileStructures = friendProfileStructures;
        }
        
        /// <summary>
        /// The array goes through BinarySerializeUtils.arrayToString, while pageIndex is appended
        /// directly as a number.
        /// </summary>
        public override System.String ToString() {
            return "{\"COMMAND\": \"GetFriendListPageResponse\", \"pageIndex\": " + pageIndex
                + ", \"friendProfileStructures\": " + BinarySerializeUtils.arrayToString(friendProfileStructures) + "}";
        }
    
    }
}
