/*
 * Specialises AsyncConnection for the PvP socket, with Ping and Pong as the type arguments. It
 * logs every sent and received command together with the spawn manager's fixed-update count. It
 * also exposes the base members through IPvpConnection. OnInject calls Init, which creates the
 * collections and points the connection at the socket server from Settings without connecting.
 */
using System;
using System.Collections.Generic;
using generated.com.albevex.orbix.messages.client;
using generated.com.albevex.orbix.messages.server;
using generated.com.albevex.pvp.messages.battle.client;
using generated.com.albevex.pvp.messages.battle.server;
using IoC;
using Albevex.Serialization;
using UnityEngine;
using Object = UnityEngine.Object;

namespace ru.albevex.orbix.network.Soket
{
    public class PvpConnection : AsyncConnection<Ping, Pong>, IPvpConnection, IInitialize
    {
        /// <summary>
        /// Both logging hooks read this, so it must be injected before any command is sent or any
        /// Update dispatches a batch.
        /// </summary>
        [Inject]
        public ISpawnUnitManager SpawnUnitManager { protected get; set; }

        protected override void OnCommandSent(BasicCommand command)
        {
            Debug.Log("Pvp out: frame =" + SpawnUnitManager.FixedUpdateCount + " msg = " + command);
        }

        protected override void BeforeCommandsProcessed(List<Message> messages)
        {
            foreach (var message in messages)
            {
                if (message.Command is PvpTact)
                {
                    // PvpTact lines also carry Time.time, so their arrival time can be set against
                    // the frame count.
                    Debug.Log(Time.time + " Pvp in: frame =" + SpawnUnitManager.FixedUpdateCount + " msg = " + message.Command);
                    continue;
                }
                Debug.Log("Pvp in: frame =" + SpawnUnitManager.FixedUpdateCount + " msg = " + message.Command);
            }
        }

        /// <summary>
        /// Sets up collections and then the server from Settings; it runs on injection.
        /// </summary>
        public void Init()
        {
            // Awake runs first so the collections exist before any send or subscription. Calling
            // Init again also discards existing subscribers and pending handlers.
            Awake();
            SetServer(new Server(ru.albevex.orbix.settings.Settings.SOCKET_SERVER_URL, ru.albevex.orbix.settings.Settings.SOCKET_SERVER_PORT));
        }

        public void OnInject()
        {
            Init();
        }

        #region IPvpConnection

        /// <summary>
        /// The explicit interface members forward to the base class, so callers using
        /// IPvpConnection reach the same connection and handler state.
        /// </summary>
        void IPvpConnection.Connect(int retryNumbers, Action onResponse, Action onFail)
        {
            Connect(retryNumbers, onResponse, onFail);
        }

        void IPvpConnection.Disconnect()
        {
            Disconnect();
        }

        bool IPvpConnection.IsConnected()
        {
            return IsConnected();
        }

        void IPvpConnection.Send(BasicCommand request, bool enqueue)
        {
            Send(request, enqueue);
        }

        T IPvpConnection.SendSync<T>(BasicCommand request, Predicate<T> filter, float timeout)
        {
            return SendSync(request, filter, timeout);
        }

        T IPvpConnection.WaitSync<T>(Predicate<T> filter, float timeout)
        {
            return WaitSync(filter, timeout);
        }

        void IPvpConnection.SendAsync<T>(BasicCommand request, Action<BasicCommand> onResponse, Action onFail, float timeout)
        {
            SendAsync<T>(request, onResponse, onFail, timeout);
        }

        void IPvpConnection.WaitAsync<T>(Action<BasicCommand> onResponse, Action onFail, float timeout)
        {
            WaitAsync<T>(onResponse, onFail, timeout);
        }

        void IPvpConnection.Update()
        {
            Update();
        }

        #endregion
    }

    
}
