/*
 * Builds and sends the clan-server login request, choosing a plain, create, join or invite
 * variant, and stores the session key from the EnterAccount reply on the connection passed to
 * SetConnect. Every variant carries the user's profile data and the main connection's session key.
 * The state a request needs is saved in fields before the request is built, so each new call
 * overwrites the previous call's state. SetConnect must be called before any SendLogin, because
 * sending goes through that connection.
 */
using System;
using UnityEngine;
using IoC;
using Albevex.Serialization;
using Albevex.Common;
using generated;

using generated.com.albevex.clanserver.messages.request;
using generated.com.albevex.orbix.clan.messages;
using generated.com.albevex.orbix.messages.client;
using generated.com.albevex.clanserver.messages.response;
using Assets.Common.Extensions;
 
using ru.albevex.orbix.settings;
using ru.albevex.orbix.world.model;

namespace ru.albevex.orbix.network.controllers
{
    /// <summary>
    /// Класс, отвечающий за логин на сервер
    /// </summary>

    public class ClanLoginController : IClanLoginController, IInitialize, ILoginController
    {

        IConnection connection;

        /// <summary>
        /// Holds only the most recent caller's callback; OnEnterAccount forwards every reply to it.
        /// </summary>
        Action<BasicCommand> callback;

        private string _loginId = null;
        private int socialId = 0;
        private int hostProfileId;
        private IClanContext clanContext;

        [Inject]
        public IConnection MainConnection { protected get; set; }

        [Inject]
        public IProfiles Profiles { private get; set; }
  
        public ClanLoginController()
        {
        }

        public void OnInject()
        {
        }

        private string loginId
        {
            get
            {
                return "@" + _loginId;
            }
            set
            {
                _loginId = value;
            }
        }

      
		/// <summary>
		/// This overload ignores authKey and the settings manager and always performs a simple
		/// login with no clan.
		/// </summary>
		public void SendLogin (string loginId, string authKey, int socialId, Action<BasicCommand> callback, IGameSettingsManager GameSettingsManager)
        {
            SendLogin(loginId, socialId, ClanLoginType.Simple, null, callback);
        }
  
        void OnEnterAccount(BasicCommand cmd)
        {   
            EnterAccount enter = cmd as EnterAccount;

            if (enter == null)
            {
                callback.TryCall(cmd);
                return;
            }

            // The key is stored before the caller is notified, so a callback that sends clan
            // messages already gets the session header.
            connection.SetSessionKey(enter.sessionKey);
            // Only an EnterAccount reply stores the session key; every reply reaches the
            // caller.
            callback.TryCall(cmd);
        }



        #region ILoginController implementation

        public void SetConnect(IConnection connection)
        {
            this.connection = connection;  
        }

        #endregion

        #region IClanLoginController implementation

        public void SendLogin(string loginId, int socialId, ClanLoginType loginType, IClanContext clan, Action<BasicCommand> callback)
        {
            this.callback = callback;
            this.loginId = loginId;
            this.socialId = socialId;
            // Reset so that a join built through this path carries host profile id 0; only
            // SendLoginJoin supplies a real one.
            hostProfileId = 0;
            clanContext = clan;

            BasicCommand cmd;
            
            // Any login type other than the three listed, including Simple, builds a plain
            // LoginRequest.
            switch (loginType)
            {
                case ClanLoginType.OnCreate:
                    cmd = SendLoginOnCreate();
                    break;

                case ClanLoginType.OnJoin:
                    cmd = SendLoginOnJoin();
                    break;

                case ClanLoginType.OnInvite:
                    cmd = SendLoginOnInvite();
                    break;

                default:
                    cmd = SendLoginSimple();
                    break;
            }          

 
            // Every reply to this request, not only EnterAccount, is passed to OnEnterAccount and
            // then to the caller.
            connection.SendMessage(cmd, OnEnterAccount);
        }

        public void SendLoginJoin(string loginId, int socialId, int hostProfileId, IClanContext clan, Action<BasicCommand> callback)
        {
            this.callback = callback;
            this.loginId = loginId;
            this.socialId = socialId;
            this.hostProfileId = hostProfileId;
            clanContext = clan;

            BasicCommand cmd = SendLoginOnJoin();

            connection.SendMessage(cmd, OnEnterAccount);
        }
        #endregion

        private BasicCommand SendLoginSimple ()
        {
            return new LoginRequest()
            {
                name = Profiles.UserProfile.Name, 
                profileId = Profiles.UserProfile.ProfileId, 
                protocolVersion = (byte)Settings.PROTOCOL_VERSION_CLAN , 
                sessionKey = this.MainConnection.GetSessinKey(), 
                socialId = (short)socialId, 
                socialProfileId = this.loginId
            };
        }

        /// <summary>
        /// The create, join and invite variants read clanContext, so they need a non-null clan.
        /// </summary>
        private BasicCommand SendLoginOnCreate()
        {
            byte emblem = 0;
            // The clan icon is sent as a single-byte array built from this id.
            emblem = AlbevexHelper.GetClanIconId(clanContext.IconName);

            return new LoginCreateRequest()
            {
                name = Profiles.UserProfile.Name,
                profileId = Profiles.UserProfile.ProfileId,
                protocolVersion = (byte)Settings.PROTOCOL_VERSION_CLAN,
                sessionKey = this.MainConnection.GetSessinKey(),
                socialId = (short)socialId,
                socialProfileId = this.loginId,
                clanName = clanContext.Name,
                clanEmblem = new byte[]{emblem},
                clanDescription = clanContext.Description,
                joinRating = clanContext.MinRating,
                type = (short)clanContext.ClanTypeId
            };
        }

        private BasicCommand SendLoginOnJoin()
        {
            // hostSocialId reuses the player's own social id.
            return new LoginJoinRequest()
            {
                clanId = clanContext.ClanId,
                name = Profiles.UserProfile.Name,
                profileId = Profiles.UserProfile.ProfileId,
                protocolVersion = (byte)Settings.PROTOCOL_VERSION_CLAN,
                sessionKey = this.MainConnection.GetSessinKey(),
                socialId = (short)socialId,
                socialProfileId = this.loginId,
                hostProfileId = this.hostProfileId,
                hostSocialId = (short)socialId
            };
        }

        private BasicCommand SendLoginOnInvite()
        {
            // Same request type as a join, but the host is the clan's inviting player rather than
            // the stored hostProfileId.
            return new LoginJoinRequest()
            {
                clanId = clanContext.ClanId,
                name = Profiles.UserProfile.Name,
                profileId = Profiles.UserProfile.ProfileId,
                protocolVersion = (byte)Settings.PROTOCOL_VERSION_CLAN ,
                sessionKey = this.MainConnection.GetSessinKey(),
                socialId = (short)socialId,
                socialProfileId = this.loginId,
                hostProfileId = this.clanContext.InvitingPlayerId,
                hostSocialId = (short)socialId
            };
        }
    }
}
