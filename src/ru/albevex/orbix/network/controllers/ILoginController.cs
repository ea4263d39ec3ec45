/*
 * Login sender taking the login id, auth key, social id, a callback and the settings manager;
 * SetConnect supplies the IConnection.
 */
using System;
using Albevex.Serialization;
using ru.albevex.orbix.settings;

namespace ru.albevex.orbix.network.controllers
{
	public interface ILoginController
	{
		void SendLogin(string loginId, string authKey, int socialId, Action<BasicCommand> callback, IGameSettingsManager GameSettingsManager);

		void SetConnect(IConnection connection);
	}
}
