/*
 * PvP socket connection with connect retries and plain sends. SendSync and WaitSync block for a
 * typed reply, take an optional filter and default to a 2-second timeout. SendAsync and WaitAsync
 * use callbacks and default to a positive-infinity timeout. It also offers typed subscriptions and
 * an Update hook.
 */
using System;
using Albevex.Serialization;

namespace ru.albevex.orbix.network.Soket
{
	public interface IPvpConnection
	{
		void Init();

		void Connect(int retryNumbers = 1, Action onResponse = null, Action onFail = null);

		void Disconnect();

		bool IsConnected();

		void Send(BasicCommand request, bool enqueue = true);

		T SendSync<T>(BasicCommand request, Predicate<T> filter = null, float timeout = 2f) where T : BasicCommand;

		T WaitSync<T>(Predicate<T> filter = null, float timeout = 2f) where T : BasicCommand;

		void SendAsync<T>(BasicCommand request, Action<BasicCommand> onResponse, Action onFail = null, float timeout = float.PositiveInfinity);

		void WaitAsync<T>(Action<BasicCommand> onResponse, Action onFail = null, float timeout = float.PositiveInfinity);

		void Subscribe<T>(Action<BasicCommand> handler) where T : BasicCommand;

		void Unsubscribe<T>(Action<BasicCommand> handler) where T : BasicCommand;

		void Update();
	}
}
