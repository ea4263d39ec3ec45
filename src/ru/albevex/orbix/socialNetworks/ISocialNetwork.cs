/*
 * Init, LogIn, ConnectRequest and GetFriends return nothing and hand their results to an Action
 * callback. LogOut, IsLoggedIn, GetType and InviteFriends are plain synchronous calls.
 */
using System;
using generated.com.albevex.orbix.messages.structures;
using Albevex.Serialization;

namespace ru.albevex.orbix.socialNetworks
{
    public interface ISocialNetwork
    {
        void ConnectRequest(Action<BasicCommand> callback);
        void Init(Action<ISocialNetwork> callback);
        void LogIn(Action<string> callback);
        void LogOut();
        void GetFriends(Action<FriendsResult> callback);
        bool IsLoggedIn();
        SocialNetworkType GetType();
        void InviteFriends(string title, string msg);
    }
}
