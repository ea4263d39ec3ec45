/*
 * Main-server connection that, on Initialize, stores the coroutine host and logs in through a
 * LoginController using the platform's login, auth key and platform id. RestoreSessinKey logs in
 * again only when no session key is held.
 */
using UnityEngine;
using IoC;
using Albevex.Serialization;
using Albevex.Common;
using generated;
using generated.com.albevex.orbix.messages.client;
using System;
using Albevex.Serialization.runtime;
using ru.albevex.orbix.network;
using ru.albevex.orbix.network.transport.Common;
using ru.albevex.orbix.network.transport;
using ru.albevex.orbix.network.controllers;

using ru.albevex.orbix.settings;

public class MainConnection : HttpConnection
{
	[Inject]
	public IGameSettingsManager GameSettingsManager{ private get; set; }

	private ILoginController loginController;

	public MainConnection() : base()
	{

	}

    /// <summary>
    /// Инициализация соединения
    /// </summary>
    /// <param name="monoBehaviour">Компонент unity, для запуска корутин</param>
	public override void Initialize (MonoBehaviour monoBehaviour, Action<BasicCommand> callback)
	{
		base.Initialize (monoBehaviour, callback);
		// Must be set before SendLogin, because sending starts the request as a coroutine on this
		// component.
		this.monoBehaviour = monoBehaviour;
        loginController = new LoginController(this);
        
        loginController.SendLogin(platformDependent.GetLogin(), platformDependent.GetAuthKey(), platformDependent.GetPlatformId(), callback, GameSettingsManager);
	}

	public override void RestoreSessinKey (Action<BasicCommand> callback)
	{
		if (loginController == null)
			loginController = new LoginController(this);

		// When a key is already held, no request is made and the callback is invoked with null
		// instead of a command.
		if (GetSessinKey () == null)
			loginController.SendLogin (platformDependent.GetLogin (), platformDependent.GetAuthKey (), platformDependent.GetPlatformId (), callback, GameSettingsManager);
        else
        {
            if (callback != null)
                callback(null);
        }
	}
}
