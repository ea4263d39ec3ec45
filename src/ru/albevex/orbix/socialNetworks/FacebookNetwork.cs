/*
 * Facebook variant of BaseSocialNetwork that fills in the ISocialNetwork members. Its GetType
 * result is the network id that the base sends in its connect and disconnect messages.
 */
using System;
using Albevex.Serialization;

namespace ru.albevex.orbix.socialNetworks {
    public class FacebookNetwork : BaseSocialNetwork, ISocialNetwork {
        #region ISocialNetwork implementacion

        public bool IsLoggedIn() {
            return false;
        }

        /// <summary>
        /// This hides object.GetType(). Calls through BaseSocialNetwork or this class return the
        /// network type, and FriendsTopDataManager also sends it with each page request.
        /// </summary>
        public override SocialNetworkType GetType() {
            return SocialNetworkType.Facebook;
        }

        public void InviteFriends(string title, string msg) {
        }

        public void Init(System.Action<ISocialNetwork> callback) {
        }

        public void LogIn(Action<string> callback) {
        }

        public void LogOut() {
        }

        public override void GetFriends(Action<FriendsResult> callback) {
        }

        #endregion
    }
}
