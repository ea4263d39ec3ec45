/*
 * Wraps a TCP command connection with a main-loop dispatcher. CommandListener appends each
 * incoming BasicCommand to a locked message list, and each Update drains that list. It hands every
 * command first to the BeforeCommandsProcessed hook, then to pending one-shot async handlers, then
 * to per-type subscribers. WaitSync instead polls the same list while sleeping and takes the first
 * unprocessed match before Update drains it. Awake must run before any other call because it
 * creates every collection, and SetServer must run before Connect or Send because it creates the
 * connection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Assets.Common.Extensions;
using Albevex.Serialization;
using generated.com.albevex.orbix.messages.client;
using UnityEngine;
using Object = UnityEngine.Object;

namespace ru.albevex.orbix.network.Soket
{
    /// <summary>
    /// The type arguments only flow into TcpClientConnection; this class itself sends and receives
    /// plain BasicCommand values.
    /// </summary>
    public class AsyncConnection<PingRequestType, PingResponseType> where PingRequestType : BasicCommand where PingResponseType : BasicCommand
    {
        /// <summary>
        /// Cap on requestHistory; SyncTime sends half of it, which is 5 pings.
        /// </summary>
        public const int HistoryLimit = 10;
        /// <summary>
        /// Number of Update calls between refreshes of the ping that GetPing reports.
        /// </summary>
        public const int PingUpdateFrames = 60;

        /// <summary>
        /// A received command held until Update drains it. IsProcessed is set and read only by
        /// WaitSync, so Update still dispatches a command that WaitSync already returned.
        /// </summary>
        protected class Message
        {
            public BasicCommand Command;
            public bool IsProcessed;
        }

        /// <summary>
        /// A one-shot wait for a command of exactly Type; ExpiredTime and CreationTime are in
        /// Time.time seconds.
        /// </summary>
        protected class AsyncHandler
        {
            public Type Type;
            public Action<BasicCommand> OnResponse;
            public Action OnFail;
            public float ExpiredTime;
            public float CreationTime;
        }

        public Server CurrentServer { get; private set; }
        public event Action OnConnectionError;

        /// <summary>
        /// Shared with CommandListener under locker; each Update empties it.
        /// </summary>
        private List<Message> messages;
        private object locker;
        private Queue<BasicCommand> requestHistory;
        /// <summary>
        /// Keyed by exact runtime type, so a command of a subclass does not reach handlers
        /// registered for its base type.
        /// </summary>
        private Dictionary<Type, List<Action<BasicCommand>>> subscribers;
        private Dictionary<Type, List<Action<BasicCommand, BasicCommand>>> errorSubscribers;
        private List<AsyncHandler> asyncHandlers;
        private TcpClientConnection<PingRequestType, PingResponseType> connection;
        /// <summary>
        /// Largest ping seen in the current 60-call window; 0 means none has been seen yet.
        /// </summary>
        private int newMaxPing = 0;
        private int frameCounter = 0;
        private int maxPing = 0;
        private float responseLatency;

        /// <summary>
        /// Calling this again replaces every collection, which drops all subscribers, pending
        /// handlers and queued messages.
        /// </summary>
        public void Awake()
        {
            messages = new List<Message>();
            locker = new object();
            requestHistory = new Queue<BasicCommand>();
            subscribers = new Dictionary<Type, List<Action<BasicCommand>>>();
            errorSubscribers = new Dictionary<Type, List<Action<BasicCommand, BasicCommand>>>();
            asyncHandlers = new List<AsyncHandler>();
            newMaxPing = 0;
            frameCounter = 0;
            maxPing = 0;
        }

        public void SetServer(Server server)
        {
            CurrentServer = server;

            // Drops the previous connection and any undrained messages before the new connection
            // replaces it. On the first call connection is null, so this returns at once.
            Disconnect();
            connection = new TcpClientConnection<PingRequestType, PingResponseType>(server.Host, server.Port);
            connection.SetCommandHandler(CommandListener);
            connection.SetConnectionErrorHandler(HandleConnectionError);
        }

        public void SetPort(int port)
        {
            // CurrentServer supplies the host, so SetServer must have run before this. The
            // connection is rebuilt, not reconnected.
            SetServer(new Server(CurrentServer.Host, port));
        }

        public void Connect(int retryNumbers = 1, Action onResponse = null, Action onFail = null)
        {
            // With no connection there is nothing to connect, so the caller hears of failure at
            // once through onFail.
            if (connection == null)
            {
                if (onFail is Action)
                {
                    onFail.TryCall();
                }
                return;
            }
            connection.Connect(retryNumbers, onResponse, onFail);
        }

        public void Disconnect()
        {
            if (connection == null)
            {
                return;
            }
            connection.Disconnect();

            // Commands received before the disconnect are discarded so they never reach handlers
            // of the next connection.
            lock (locker)
            {
                messages.Clear();
            }
        }

        public bool IsConnected()
        {
            return connection != null && connection.IsConnected();
        }

        public void Send(BasicCommand request, bool enqueue = true)
        {
            // connection is used without a null check, so SetServer must have run first.
            connection.Send(request);
            // Only enqueued requests enter the 10-entry history; the OnCommandSent hook runs
            // either way.
            if (enqueue)
            {
                EnqueRequestHistory(request);
            }
            OnCommandSent(request);
        }

        /// <summary>
        /// Blocks the calling thread for up to timeout seconds and returns null on timeout.
        /// </summary>
        public T SendSync<T>(BasicCommand request, Predicate<T> filter = null, float timeout = 2f) where T : BasicCommand
        {
            Send(request);
            return WaitSync(filter, timeout);
        }

        public T WaitSync<T>(Predicate<T> filter = null, float timeout = 2f) where T : BasicCommand
        {
            // DateTime ticks are 100 ns, so a timeout of 2 gives 2 × 10,000,000 = 20,000,000 ticks
            // past now.
            var end = Mathf.RoundToInt(timeout*10000000L) + DateTime.Now.Ticks;

            while (true)
            {
                List<Message> messagesCopy = null;

                lock (locker)
                {
                    // The copy is shallow. Marking a Message below is therefore seen by later
                    // WaitSync calls.
                    messagesCopy = messages.ToList();
                }

                Message target = null;
                if (filter == null)
                {
                    // Takes the earliest match. The is-T test also accepts subclasses of T, unlike
                    // the exact-type dispatch in Update.
                    target = messagesCopy.FirstOrDefault(x => (x.Command is T) && !x.IsProcessed);
                }
                else
                {
                    target = messagesCopy.FirstOrDefault(x => (x.Command is T) && !x.IsProcessed && filter((T) x.Command));
                }

                if (target is Message)
                {
                    target.IsProcessed = true;
                    return (T) target.Command;
                }

                // The list is scanned at least once, so a timeout of 0 still returns a command
                // that is already there.
                if (DateTime.Now.Ticks >= end)
                {
                    break;
                }

                // Update drains the list, so a command is found here only if it arrives before the
                // next Update. If this polls on Update's own thread, commands pile up until the
                // wait ends.
                Thread.Sleep(1);
            }

            return null;
        }

        /// <summary>
        /// The reply reaches handlers only when Update drains messages, so registering right after
        /// Send does not miss it.
        /// </summary>
        public void SendAsync<T>(BasicCommand request, Action<BasicCommand> onResponse, Action onFail = null, float timeout = float.PositiveInfinity)
        {
            Send(request);
            WaitAsync<T>(onResponse, onFail, timeout);
        }

        /// <summary>
        /// With the default infinite timeout, ExpiredTime is infinity. The handler then leaves only
        /// on a matching command or a connection error, never through OnFail.
        /// </summary>
        public void WaitAsync<T>(Action<BasicCommand> onResponse, Action onFail = null, float timeout = float.PositiveInfinity)
        {
            asyncHandlers.Add(new AsyncHandler
            {
                Type = typeof (T),
                OnResponse = onResponse,
                OnFail = onFail,
                ExpiredTime = Time.time + timeout,
                CreationTime = Time.time
            });
        }

        /// <summary>
        /// Duplicates are kept, so a handler added twice runs twice per command.
        /// </summary>
        public virtual void Subscribe<T>(Action<BasicCommand> handler) where T : BasicCommand
        {
            var type = typeof (T);
            if (!subscribers.ContainsKey(type))
            {
                subscribers[type] = new List<Action<BasicCommand>>();
            }
            var handlers = subscribers[type];
            handlers.Add(handler);
        }

        public virtual void Unsubscribe<T>(Action<BasicCommand> handler) where T : BasicCommand
        {
            var type = typeof (T);
            if (!subscribers.ContainsKey(type))
            {
                Debug.LogError("Unsubscribe: no subscription");
                return;
            }

            var handlers = subscribers[type];
            // Removes every copy of the handler; delegates are equal when they wrap the same
            // method on the same target.
            var removedCount = handlers.RemoveAll(x => x == handler);
            if (removedCount == 0)
            {
                Debug.LogError("Unsubscribe: no subscription");
            }
        }

        public virtual void SubscribeError<T>(Action<BasicCommand, BasicCommand> handler) where T : BasicCommand
        {
            var type = typeof(T);
            if (!errorSubscribers.ContainsKey(type))
            {
                errorSubscribers[type] = new List<Action<BasicCommand, BasicCommand>>();
            }
            var handlers = errorSubscribers[type];
            handlers.Add(handler);
        }

        public virtual void UnsubscribeError<T>(Action<BasicCommand, BasicCommand> handler) where T : BasicCommand
        {
            var type = typeof(T);
            if (!errorSubscribers.ContainsKey(type))
            {
                Debug.LogError("UnsubscribeError: nu subscription");
                return;
            }

            var handlers = errorSubscribers[type];
            var removedCount = handlers.RemoveAll(x => x == handler);
            if (removedCount == 0)
            {
                Debug.LogError("UnsubscribeError: nu subscription");
            }
        }

        public void SyncTime(int userId)
        {
            // HistoryLimit/2 is 5, so five Ping requests are sent and each also enters the request
            // history.
            for (var i = 0; i < HistoryLimit/2; i++)
            {
                Send(new Ping());              
            }
        }

        public long ToLocalTime(long serverTime)
        {
            return 0;
        }

        public long ToServerTime(long localTime)
        {
            return 0;
        }

        public int GetPing()
        {
            return maxPing;
        }

        public float GetResponseLatency()
        {
            return responseLatency;
        }

        /// <summary>
        /// Example: pings of 40 and 70 within one 60-call window make GetPing return 70 from the
        /// window's end. A window with no ping keeps the previous value.
        /// </summary>
        private void UpdateAveragePing()
        {
            frameCounter++;
            if (frameCounter >= PingUpdateFrames)
            {
                if (newMaxPing != 0)
                {
                    maxPing = newMaxPing;
                }
                frameCounter = 0;
                newMaxPing = 0;
            }
        }

        private void UpdateResponseLatency()
        {
            // No pending handlers reads as zero latency.
            if (asyncHandlers.Count == 0)
            {
                responseLatency = 0;
                return;
            }

            var time = Time.time;
            // The result is the age of the oldest registered handler; one created at 3.0 with
            // Time.time at 4.5 gives 1.5 seconds. Handlers answered during this Update still count
            // until the next cleanup removes them.
            responseLatency = float.NegativeInfinity;
            foreach (var valueAsyncHandler in asyncHandlers)
            {
                var handlerLatency = time - valueAsyncHandler.CreationTime;
                if (handlerLatency > responseLatency)
                {
                    responseLatency = handlerLatency;
                }
            }
        }

        private void ProcessMessages()
        {
            // Runs before dispatch, so a handler whose time has run out fails even if its reply
            // sits in this batch.
            DeleteExpiredAsyncHandlers();

            List<Message> messagesCopy = null;

            lock (locker)
            {
                // The list is swapped out under the lock and handled outside it, so
                // CommandListener can keep appending while handlers run.
                if (messages.Count != 0)
                {
                    messagesCopy = messages.ToList();
                    messages.Clear();
                }
            }

            if (messagesCopy != null)
            {
                // The order is the hook first, then async handlers, then subscribers.
                BeforeCommandsProcessed(messagesCopy);
                ProcessAsyncHandlers(messagesCopy);
                ProcessSubscribers(messagesCopy);
                ProcessErrorResponse(messagesCopy);
            }
        }

        private void DeleteExpiredAsyncHandlers()
        {
            if (asyncHandlers.Count == 0)
            {
                return;
            }

            var curTime = Time.time;
            // Both passes compare against the same curTime, so the handlers that get OnFail are
            // exactly the ones removed. Answered handlers carry ExpiredTime 0 and a null OnFail,
            // so they leave silently.
            var expiredAsyncHandlers = asyncHandlers.Where(x => x.ExpiredTime <= curTime).ToList();
            if (expiredAsyncHandlers.Count == 0)
            {
                return;
            }
            foreach (var asyncHandler in expiredAsyncHandlers)
            {
                if (asyncHandler.OnFail is Action)
                {
                    asyncHandler.OnFail();
                }
            }
            asyncHandlers.RemoveAll(x => x.ExpiredTime <= curTime);
        }

        private void ProcessAsyncHandlers(List<Message> messages)
        {
            // Handlers added by an OnResponse during this loop are not in the copy, so they wait
            // for the next batch.
            var asyncHandlersCopy = asyncHandlers.ToList();
            foreach (var message in messages)
            {
                var command = message.Command;
                var commandType = command.GetType();
                foreach (var handler in asyncHandlersCopy)
                {
                    if (handler.Type != commandType)
                    {
                        continue;
                    }

                    // The handler stays in the list until the next cleanup, so a second matching
                    // command in the same batch calls OnResponse again.
                    handler.OnResponse(command);
                    // Clearing OnFail and zeroing ExpiredTime makes the next
                    // DeleteExpiredAsyncHandlers remove the handler without a failure callback.
                    handler.OnFail = null;
                    handler.ExpiredTime = 0;
                }
            }
        }

        private void ProcessSubscribers(List<Message> messages)
        {
            foreach (var message in messages)
            {
                var command = message.Command;
                var commandType = command.GetType();
                if (!subscribers.ContainsKey(commandType))
                {
                    continue;
                }

                var handlers = subscribers[commandType];
                // Iterating over a copy lets a handler subscribe or unsubscribe during dispatch.
                handlers.ToList().ForEach(x => x(command));
            }
        }

        private void ProcessErrorResponse(List<Message> messages)
        {
        }

        /// <summary>
        /// Only the append is locked; the OnCommandReceived hook runs outside the lock on the
        /// caller's thread.
        /// </summary>
        private void CommandListener(BasicCommand command)
        {
            lock (locker)
            {
                messages.Add(new Message
                {
                    Command = command,
                    IsProcessed = false
                });
            }
            OnCommandReceived(command);
        }

        private void EnqueRequestHistory(BasicCommand request)
        {
            requestHistory.Enqueue(request);
            // Keeps the newest HistoryLimit requests and drops the oldest first.
            while (requestHistory.Count > HistoryLimit)
            {
                requestHistory.Dequeue();
            }
        }

        private void HandleConnectionError()
        {
            // Pending handlers are dropped without calling their OnFail.
            asyncHandlers.Clear();
            if (OnConnectionError != null)
            {
                OnConnectionError.TryCall();
            }
        }

        private void HandlePing(long ping)
        {
            // The long ping is narrowed to int before the comparison.
            newMaxPing = Math.Max(newMaxPing, (int) ping);
        }

        /// <summary>
        /// Nothing reaches handlers or subscribers unless this is called. asyncHandlers and
        /// subscribers are not locked, so they stay consistent only when this runs on the same
        /// thread as the calls that change them.
        /// </summary>
        public void Update()
        {
            ProcessMessages();
            UpdateAveragePing();
            UpdateResponseLatency();
        }

        protected virtual void OnCommandSent(BasicCommand command)
        {
            
        }

        protected virtual void OnCommandReceived(BasicCommand command)
        {
            
        }

        /// <summary>
        /// Receives the drained batch before any dispatch; PvpConnection uses it for logging.
        /// </summary>
        protected virtual void BeforeCommandsProcessed(List<Message> messages)
        {
            
        }
    }
}
