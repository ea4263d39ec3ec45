/*
 * Connection to the clan server. It uses the clan URL and logs in through the injected clan login
 * controller with a chosen login type and clan context. A LoginErrorResponse with service result
 * 17 is treated as an expired session and triggers a fresh login using the stored type and clan.
 */
using System;
using UnityEngine;
using IoC;
using Albevex.Serialization;
using Albevex.Common;
using generated;


using generated.com.albevex.orbix.clan.messages;
using generated.com.albevex.orbix.messages.client;
using generated.com.albevex.clanserver.messages.response;
using ru.albevex.orbix.network.controllers;
using ru.albevex.orbix.network.transport;
using ru.albevex.orbix.network.transport.Common;
using generated.com.albevex.orbix.messages.server;

namespace ru.albevex.orbix.network
{
	public class ClanConnection : HttpConnection, IClanConnection

	{
        private ClanLoginType loginType;
        private IClanContext clanContext;

		public ClanConnection()
		{
			SERVER_URL = ru.albevex.orbix.settings.Settings.SERVER_URL_CLAN;
		}
		
		public override ConnectionIndex GetConnectionIndex()
		{
			return ConnectionIndex.CLAN;
		}

		[Inject]
		public IClanLoginController LoginController { private get; set; }

		public override void Initialize (UnityEngine.MonoBehaviour monoBehaviour, Action<BasicCommand> callback)
		{
			Initialize (monoBehaviour, ClanLoginType.Simple, null, callback);
		}

		public override void OnInject()
		{
			base.OnInject ();
			// Replaces the injected logger that base.OnInject has just configured; later error
			// checks on this connection go to the new instance.
			ErrorLogger = new EmptyErrorLogger();

            AddListener(typeof(LoginErrorResponse), LoginErrorResponse);
		}

        public void Initialize (MonoBehaviour monoBehaviour, ClanLoginType loginType, IClanContext clan, Action<BasicCommand> callback)
		{
			// The coroutine host is set before login, because the login send starts a coroutine on
			// it.
			this.monoBehaviour = monoBehaviour;
			LoginController.SetConnect(this);
			LoginController.SendLogin(platformDependent.GetLogin(), platformDependent.GetPlatformId(), loginType, clan, callback);
            // These are stored after the send, but replies arrive on a later frame, so they are
            // already set before any 401 handling can read them.
            this.loginType = loginType;
            clanContext = clan;
		}

        /// <summary>
        /// Does not update loginType or clanContext, so a later relogin reuses the values from the
        /// last Initialize call.
        /// </summary>
        public void InitializeJoinRequest(MonoBehaviour monoBehaviour, int hostProfileId,  IClanContext clan, Action<BasicCommand> callback)
        {
            this.monoBehaviour = monoBehaviour;
            LoginController.SetConnect(this);
            LoginController.SendLoginJoin(platformDependent.GetLogin(), platformDependent.GetPlatformId(), hostProfileId, clan, callback);

        }

		public void CloseConnect()
		{
			SetSessionKey(null);
		}

        void LoginErrorResponse(BasicCommand cmd)
        {
            LoginErrorResponse response = cmd as LoginErrorResponse;
            if (response != null && response.serviceResult == 17)
            {
                HandleError(401);
            }
        }

        protected override void HandleError (int id)
        {
            // A 401 clears the key and logs in again without calling the base handler, so the
            // queue is kept and neither OnError nor OnLoginError is raised.
            if (id == 401)
            {
                SetSessionKey(null);
                LoginController.SendLogin(platformDependent.GetLogin(), platformDependent.GetPlatformId(), loginType, clanContext, null);
            }
            else
            {
                base.HandleError (id);
            }
        }
	}
}
