// Stand-in for the Google Play Games plug-in and its Java bindings (Com.Google.Android.Gms.*): no Google services here, so the player is never signed in.
namespace GooglePlayGames
{
    using UnityEngine.SocialPlatforms;

    /// <summary>
    /// Makes a platform whose only local user answers every sign-in with false; the configuration
    /// and Java-binding types are empty shells.
    /// </summary>
    public class PlayGamesPlatform : ISocialPlatform
    {
        private class LocalUser : ILocalUser
        {
            public bool authenticated
            {
                get { return false; }
            }

            /// <summary>
            /// The callback gets false at once and no sign-in is tried, unlike the plug-in, which
            /// tries to sign the player in first.
            /// </summary>
            public void Authenticate(System.Action<bool> callback)
            {
                if (callback != null)
                    callback(false);
            }
        }

        private readonly LocalUser user = new LocalUser();

        public ILocalUser localUser
        {
            get { return user; }
        }

        private static PlayGamesPlatform instance;

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (instance == null)
                    instance = new PlayGamesPlatform();
                return instance;
            }
        }

        public static void InitializeInstance(BasicApi.PlayGamesClientConfiguration configuration)
        {
            instance = new PlayGamesPlatform();
        }

        public static void Activate()
        {
            UnityEngine.Social.Active = Instance;
        }

        public void SignOut()
        {
        }

        public string GetUserEmail()
        {
            return null;
        }
    }

    public interface TokenClient
    {
    }
}

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public Builder RequestEmail()
            {
                return this;
            }

            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration();
            }
        }
    }

    public enum CommonStatusCodes
    {
    }

    public class PlayerStats
    {
    }
}

namespace GooglePlayGames.Native.PInvoke
{
    public class PlatformConfiguration
    {
    }
}

namespace Com.Google.Android.Gms.Common.Api
{
    public class GoogleApiClient
    {
    }

    public class PendingResult<R>
    {
    }

    public class Status
    {
    }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    public class PlayerStats
    {
    }

    public class Stats_LoadPlayerStatsResultObject
    {
    }
}
