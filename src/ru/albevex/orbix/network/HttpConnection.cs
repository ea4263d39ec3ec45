/*
 * Concrete connection that holds the session key in memory, sends it under a fixed header to a
 * configurable server URL, and runs requests as coroutines on a supplied MonoBehaviour. Any error
 * clears the session key and the pending queue, then raises OnError or OnLoginError depending on
 * whether a session existed.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using IoC;
using Albevex.Serialization;
using Albevex.Common;
using generated;
using generated.com.albevex.orbix.messages.client;
using generated.com.albevex.orbix.clan.messages;
using Albevex.Serialization.runtime;
using ru.albevex.orbix.network.transport.Common;
using ru.albevex.orbix.network.transport;
using ru.albevex.orbix.network.controllers;
using Assets.Common.Extensions;

using ru.albevex.orbix.settings;
using ru.albevex.orbix.depend;

namespace ru.albevex.orbix.network
{
	public class HttpConnection : BaseHttpConnection
	{
		private string sessionKey;

		protected MonoBehaviour monoBehaviour;

		[Inject]
		public IPlatformDependent platformDependent { protected get; set; }

		[Inject]
		public IPingController pingController {protected get; set; }
 
		/// <summary>
		/// Subclasses reassign this in their constructors; ClanConnection points it at the clan
		/// server.
		/// </summary>
		protected string SERVER_URL = Settings.SERVER_URL_MAIN;

		protected const string SESSION_ID_HEADER = "X-ALBEVEX-CORP-SID";

		public HttpConnection() : base()
		{
		}

        public override void OnInject()
        {
            base.OnInject();
        }
      
        #region implemented abstract members of BaseHttpConnection

		protected override Coroutine StartCoroutine(IEnumerator em)
		{
			// monoBehaviour must be assigned, normally by a subclass Initialize, before any
			// message is sent.
			return monoBehaviour.StartCoroutine(em);
		}

        public override bool IsAuthorized()
		{
			return !(GetSessinKey() == null);
		}

		public override string GetSessinKey ()
		{
			return sessionKey;
		}

		public override void SetSessionKey(string sessionKey)
		{
			this.sessionKey = sessionKey;
		}

		protected override void HandleError (string error, int id)
		{
			Debug.Log (error);
			HandleError(id);
		}

		protected override void HandleError (DeserializationException e)
		{			

			Debug.Log (e);
			HandleError(-100);
		}

		protected virtual void HandleError(int id)
		{
			// Captured before the key is cleared so the branches below see the state at the time
			// of the error.
			bool authorized = !(GetSessinKey() == null);

            SetSessionKey(null);
			commandQueue.Clear();

			// Example: with a session held, code 406 raises OnError while 401 raises nothing;
			// without a session, any code raises only OnLoginError.
			if (authorized && id != 400 && id != 401 && id != 402 && id != 405 && id != 4040)
			{
				OnError.TryCall();
			}

			if (!authorized)
			{
                OnLoginError.TryCall();
			}
		}
		public override void Initialize(MonoBehaviour monoBehaviour, Action<BasicCommand> callback)
		{
 
		}

		public override void RestoreSessinKey(Action<BasicCommand> callback)
		{
     
		}
		protected override string GetSessionHeader()
		{
			return SESSION_ID_HEADER;
		}

		protected override string GetServerURl()
		{
			return SERVER_URL;
		}

		public override ConnectionIndex GetConnectionIndex()
		{
			return ConnectionIndex.MAIN;
		}

		/// <summary>
		/// Called on every SendMessage, so the ping countdown restarts with each outgoing command.
		/// </summary>
		protected override void ResetPing()
		{
			pingController.Reset(this);
		}

		#endregion
	}  
 
} 
