/*
 * Server connection contract. It has error and login-error hooks and sends with or without a
 * response callback. It gives session key access and initializes on a MonoBehaviour. Listeners are
 * registered per type, and removing one reports success as a bool.
 */
using System;
using Albevex.Serialization;
using UnityEngine;

namespace ru.albevex.orbix.network
{
	public interface IConnection
	{
		Action OnError { get; set; }

		Action OnLoginError { get; set; }

		void SendMessage(BasicCommand cmd);

		void SendMessage(BasicCommand cmd, Action<BasicCommand> callback);

		bool IsAuthorized();

		string GetSessinKey();

		void SetSessionKey(string sessionKey);

		ConnectionIndex GetConnectionIndex();

		void Initialize(MonoBehaviour monoBehaviour, Action<BasicCommand> callback);

		void RestoreSessinKey(Action<BasicCommand> callback);

		void AddListener(Type type, Action<BasicCommand> callback);

		bool RemoveListener(Type type, Action<BasicCommand> removeCallback);
	}
}
