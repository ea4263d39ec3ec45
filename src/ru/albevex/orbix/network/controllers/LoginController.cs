/*
 * Sends the main-server Login command. When an EnterAccount reply arrives, it stores that reply's
 * session key on the connection before calling the caller's callback; other replies are ignored.
 */
using System;
using UnityEngine;
using Albevex.Serialization;
using Albevex.Common;
using generated;
using generated.com.albevex.orbix.messages.client;
using generated.com.albevex.orbix.messages.server;

using ru.albevex.orbix.settings;
using IoC;

namespace ru.albevex.orbix.network.controllers
{
    /// <summary>
    /// Класс, отвечающий за логин на сервер
    /// </summary>
	
	public class LoginController : ILoginController
	{	
        IConnection connection;

		string login;
        int socialId;

		string authKey;

		private event Action<BasicCommand> callback;

		public LoginController (IConnection connection)
		{
			this.connection = connection;
		}

		public void SendLogin (string loginId, string authKey, int socialId, Action<BasicCommand> callback, IGameSettingsManager GameSettingsManager)
		{
	 		// Assignment replaces any earlier subscriber, so only the latest caller is notified.
	 		this.callback = callback;
	 		login = loginId;
            this.socialId = socialId;
			this.authKey = authKey;	

			int profileId; 

			// A numeric login string doubles as the profile id: "42" gives 42, while a non-numeric
			// or null login gives 0.
			if (!int.TryParse(login, out profileId))
				profileId = 0;

		 	// The parameters array pairs the key did with the device's unique identifier.
		 	Login request = new Login()
			{
				profileId = profileId, 
				authKey = this.authKey,
				version = AlbevexHelper.versionFromString(Settings.PROTOCOL_VERSION), 
				lang = GameSettingsManager.GetShortLanguage(),
				platformId = (short)this.socialId,
				parameters = new string[]{"did", SystemInfo.deviceUniqueIdentifier}
			};
            
            
            connection.SendMessage(request, onEnterAccount);
		}

		void onEnterAccount(BasicCommand cmd)
		{	
			EnterAccount enter = cmd as EnterAccount;

			// Replies other than EnterAccount neither set a key nor reach the callback.
			if (enter == null)
				return;

			connection.SetSessionKey(enter.sessionKey);

			if (callback != null)
				callback(cmd);
		}
	 

		public void SetConnect(IConnection connection)
		{
			this.connection = connection;
		}
	}
}
