/*
 * Keeps one TCP client connection to a host and port and moves commands over it in both directions
 * on background threads. Connect starts a connect thread that calls TryConnect up to the given
 * number of times and then runs the success or fail callback. Each successful connect starts two
 * worker threads. One drains the send queue and writes serialized commands. The other reads bytes,
 * splits them into header-and-body frames and passes each decoded command to the handler set by
 * SetCommandHandler. Every thread loops only while its own field still points to it, so Disconnect
 * and CloseSocket stop a thread by clearing that field and interrupting it.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Assets.Common.Extensions;
using Albevex.Ported.Netty;
using Albevex.Serialization;
using ru.albevex.orbix.network.Soket;
using ru.albevex.orbix.network;
using UnityEngine;

/// <summary>
/// The two type arguments are the ping request and response commands. One instance of each is
/// created in the constructor and reused for every ping and pong.
/// </summary>
public class TcpClientConnection<PingRequestType, PingResponseType>
    where PingRequestType : BasicCommand
    where PingResponseType : BasicCommand
{
    private readonly int port;
    private readonly String hostName;

    /// <summary>
    /// Only the receive loop locks on this object, around its check of Available and the frame
    /// decoding that follows.
    /// </summary>
    private readonly object locker = new object();

    private readonly BinarySerializer serializer;

    private Socket socket;

    private readonly BasicCommand ping;
    private readonly BasicCommand pong;

    /// <summary>
    /// Timestamp set on connect and again each time a ping is queued. TrySendPing measures
    /// PingInterval from it, so received traffic does not delay pings.
    /// </summary>
    private long lastActivityTime;
    /// <summary>
    /// Minimum gap between pings, in the units of DateTimeUtils.currentTimeMillis. After a connect
    /// at 5000, the first ping is queued at 6000 or later.
    /// </summary>
    private const long PingInterval = 1000;

    private Action<BasicCommand> commandHandler;
    private Action connectionErrorHandler;

    /// <summary>
    /// The connect loop reads this on every pass, and volatile makes a change from another thread
    /// visible there. Replacing or clearing it in Connect or Disconnect ends the retries of an
    /// older connect thread.
    /// </summary>
    private volatile Thread connectThread;

    private Thread receiveThread;
    private Thread sendThread;

    /// <summary>
    /// Shared by Send callers and the send thread, and also used as the monitor for Pulse and Wait,
    /// so every access happens under a lock on it. Nothing clears it, so commands queued while
    /// disconnected wait for the next send thread.
    /// </summary>
    private readonly Queue<BasicCommand> sendingMessages;

    /// <summary>
    /// Maximum number of TryConnect attempts. A value of 0 or less skips every attempt and goes
    /// straight to the fail callback.
    /// </summary>
    private int retryNumbers;

    Action onConnectSuccess;
    Action onConnectFail;

    public TcpClientConnection(String hostName, int port)
    {
        this.port = port;
        this.hostName = hostName;

        ping = (BasicCommand)Activator.CreateInstance<PingRequestType>();
        pong = (BasicCommand)Activator.CreateInstance<PingResponseType>();

        // The serializer is read from BaseHttpConnection.context at construction time, so that
        // context has to exist by then.
        serializer = BaseHttpConnection.context.serializer;

        sendingMessages = new Queue<BasicCommand>();
    }

    public void Connect(int retryNumbers = 1, Action onSuccess = null, Action onFail = null)
    {
        this.retryNumbers = retryNumbers;
        onConnectSuccess = onSuccess;
        onConnectFail = onFail;
        // Runs first so that any earlier connect thread, worker threads and socket are stopped
        // before the new attempt starts.
        Disconnect();
        connectThread = new Thread(ConnectThread);
        connectThread.Start();
    }

    private void ConnectThread()
    {
        var isSucceed = false;
        var i = 0;
        // The loop ends after retryNumbers attempts, on success, or once connectThread no longer
        // refers to this thread, as after Disconnect. With retryNumbers 3 and two failures, the
        // third TryConnect is the last.
        while (i++ < retryNumbers && !isSucceed && connectThread == Thread.CurrentThread)
        {
            isSucceed = TryConnect();
            if (!isSucceed)
            {
                // A failed attempt stops any worker threads it started and closes the socket
                // before the next try.
                CloseSocket();
            }
        }

        if (isSucceed)
        {
            onConnectSuccess.TryCall();
        }
        else
        {
            onConnectFail.TryCall();
        }
    }

    private bool TryConnect()
    {
        // Any exception from resolving, configuring or connecting is swallowed. The result comes
        // from IsConnected afterwards, so a failure at any step returns false.
        try
        {
            var address = ResolveHostName(hostName);
            var endpoint = new IPEndPoint(address, port);
            socket = new Socket(address.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
            // NoDelay turns off Nagle batching, so small command frames are sent at once.
            socket.SetSocketOption(SocketOptionLevel.Tcp, SocketOptionName.NoDelay, true);
            socket.ReceiveTimeout = 1;
            socket.ReceiveTimeout = 1;
            socket.Connect(endpoint);

            // Resetting the timestamp here delays the first ping by a full PingInterval after
            // connecting.
            lastActivityTime = DateTimeUtils.currentTimeMillis();

            // The worker threads start only after Connect returns. If Connect throws, neither
            // thread is started.
            receiveThread = new Thread(ReceiveCommandThread);
            receiveThread.Start();

            sendThread = new Thread(SendCommandThread);
            sendThread.Start();
        }
        catch
        {
        }
        Debug.Log("Try Socket Connect ... IsConnected = " + IsConnected());
        return IsConnected();
    }

    private IPAddress ResolveHostName(string host)
    {
        IPAddress result;
        // A literal IP address is used as given. Otherwise DNS is queried and only the first
        // returned address is tried.
        if (!IPAddress.TryParse(host, out result))
        {
            IPHostEntry hostEntry = Dns.GetHostEntry(host);

            result = hostEntry.AddressList[0];
        }

        return result;
    }

    /// <summary>
    /// Can be called from any thread, including the receive thread when it queues pings and pongs.
    /// Pulse wakes the send thread if it is waiting on an empty queue.
    /// </summary>
    public void Send(BasicCommand cmd)
    {
        lock (sendingMessages)
        {
            sendingMessages.Enqueue(cmd);
            Monitor.Pulse(sendingMessages);
        }
    }

    public void SetCommandHandler(Action<BasicCommand> listener)
    {
        commandHandler = listener;
    }

    public void SetConnectionErrorHandler(Action handler)
    {
        connectionErrorHandler = handler;
    }

    public bool IsConnected()
    {
        return socket != null && socket.Connected;
    }

    private void SendCommandThread()
    {
        // Runs until CloseSocket clears sendThread or the socket is no longer connected.
        while (sendThread == Thread.CurrentThread)
        {
            if (socket == null || !socket.Connected)
            {
                return;
            }

            try
            {
                BasicCommand msg = null;
                lock (sendingMessages)
                {
                    if (sendingMessages.Count == 0)
                    {
                        // Waits at most 100 ms, so the loop rechecks its exit conditions even
                        // without a Pulse. The continue leaves the lock and returns to the top of
                        // the loop instead of dequeuing.
                        Monitor.Wait(sendingMessages, 100);
                        continue;
                    }
                    msg = sendingMessages.Dequeue();
                }

                // Writing happens outside the lock, so Send callers are not blocked while the
                // socket sends.
                SendPackage(msg);
            }
            catch (ThreadInterruptedException)
            {
                break;
            }
        }
        Debug.Log("Завершился тред отправки сообщений");
    }

    private void ReceiveCommandThread()
    {
        // Parsing state lives across loop passes, so a frame split over several reads is assembled
        // piece by piece.
        var state = new ConnectionState();
        while (receiveThread == Thread.CurrentThread)
        {
            if (socket == null || !socket.Connected)
            {
                return;
            }

            try
            {
                lock (locker)
                {
                    // Receive is called only when bytes are waiting, so it does not block. After a
                    // read the loop goes straight back to check for more data, without pinging or
                    // sleeping.
                    if (socket.Available > 0)
                    {
                        ReceivePackage(state);
                        state.pack();
                        continue;
                    }
                }

                // When nothing is waiting, the loop either queues a ping or sleeps 1 ms. After a
                // ping it loops again at once.
                if (!TrySendPing())
                {
                    Thread.Sleep(1);
                }
            }
            catch (ThreadInterruptedException)
            {
                break;
            }
        }
        Debug.Log("Завершился тред приема сообщений");
    }

    /// <summary>
    /// Returns true only when a ping was queued. With the last activity at 10000, a time of 10999
    /// returns false, while 11000 returns true and moves the last activity to 11000.
    /// </summary>
    private bool TrySendPing()
    {
        var time = DateTimeUtils.currentTimeMillis();

        var sendPing = (time - lastActivityTime) >= PingInterval;
        if (sendPing)
        {
            lastActivityTime = time;

            Send(ping);
        }

        return sendPing;
    }

    /// <summary>
    /// Clearing connectThread makes a running connect loop stop at its next check. Interrupt
    /// affects that thread only once it blocks in a wait, sleep or join.
    /// </summary>
    public void Disconnect()
    {
        try
        {
            if (connectThread != null)
            {
                try
                {
                    if (connectThread.IsAlive)
                    {
                        connectThread.Interrupt();
                    }
                }
                finally
                {
                    connectThread = null;
                }
            }
        }
        catch (Exception t)
        {
            Debug.LogError("Ошибка при остановки connection thread: " + t);
        }

        // The workers and socket are torn down even if stopping the connect thread threw.
        CloseSocket();

    }

    private void CloseSocket()
    {
        try
        {
            if (receiveThread != null)
            {
                try
                {
                    if (receiveThread.IsAlive)
                    {
                        receiveThread.Interrupt();
                    }
                }
                finally
                {
                    // The finally clears the field even if Interrupt throws, so the thread's loop
                    // still sees that it has been replaced.
                    receiveThread = null;
                }
            }

            if (sendThread != null)
            {
                try
                {
                    if (sendThread.IsAlive)
                    {
                        sendThread.Interrupt();
                    }
                }
                finally
                {
                    sendThread = null;
                }
            }
        }
        catch (Exception t)
        {
            Debug.LogError("Ошибка при остановке потоков: " + t);
        }

        // Only a connected socket is shut down and closed. Setting the field to null afterwards
        // makes IsConnected return false.
        if (socket != null && socket.Connected)
        {
            try
            {
                socket.Shutdown(SocketShutdown.Both);
                socket.Close();
                socket = null;
            }
            catch (Exception e)
            {
                Debug.LogError("Ошибка при разрыве соединения: " + e);
            }
        }
        Debug.Log("Try Socket Disconnect ...  IsConnected = " + IsConnected());
    }

    /// <summary>
    /// Appends the newly read bytes to the state's channel buffer and decodes as many complete
    /// frames as it holds. Each frame is a header carrying the command id and body length, followed
    /// by the body. Any exception is logged and ends this call, and bytes already consumed stay
    /// consumed.
    /// </summary>
    private void ReceivePackage(ConnectionState state)
    {
        try
        {
            // Reads at most one buffer's worth. Anything left is picked up on the receive loop's
            // next pass.
            var available = Math.Min(socket.Available, state.buffer.Length);

            var bytesRead = socket.Receive(state.buffer, 0, available, SocketFlags.None);

            if (bytesRead == 0)
            {
                return;
            }

            state.rememberReceive(state.buffer, 0, bytesRead);

            var readable = state.channelBuffer;
            readable.writeBytes(state.buffer, 0, bytesRead);

            do
            {
                if (state.needReadHeader)
                {
                    // A header needs at least 7 readable bytes. With fewer, the bytes stay
                    // buffered until more arrive.
                    if (readable.readableBytes() < 7)
                    {
                        break;
                    }

                    long longHeader = -1;

                    try
                    {
                        // The mark lets a failed header parse rewind to the header's first byte.
                        state.channelBuffer.markReaderIndex();
                        longHeader = serializer.deserializeHeader(readable);
                        // A good header re-enables the one-time log for the next bad header.
                        state.logIllegalCommandHeaderExecption = true;
                    }
                    catch (Exception e)
                    {
                        Debug.LogError("Ошибка при дисериализации: " + e);
                        // ignore possible Illegal Command Exception

                        if (state.logIllegalCommandHeaderExecption && state.commandId > 0)
                        {
                            // Logged once per run of bad headers, and only when the last command
                            // id is above 0, so skipping through unreadable bytes does not flood
                            // the log.
                            Debug.LogError(String.Format("{0} IllegalCommandHeader! available={1} lastCommandId={2} lastCommandLength={3}", socket, readable.readableBytes(), state.commandId, state.commandLength));
                            state.logIllegalCommandHeaderExecption = false;
                        }

                        // On a bad header the reader goes back and skips a single byte, to find
                        // the start of a frame again. The loop then tries the header once more.
                        readable.resetReaderIndex();
                        readable.readByte();
                        continue;
                    }

                    state.commandId = BinaryCommandHeaderUtils.getCommandIdFrom(longHeader);
                    state.commandLength = BinaryCommandHeaderUtils.getCommandLengthFrom(longHeader);
                    // The next pass waits for a body of commandLength bytes.
                    state.needReadHeader = false;

                }
                else
                {
                    // The body is decoded only when all commandLength bytes are present. For
                    // example, a length of 20 with 12 bytes readable breaks out and waits for the
                    // next read.
                    if (readable.readableBytes() >= state.commandLength)
                    {
                        // The flag is set before deserializing, so if deserialization throws, the
                        // next bytes are treated as a header.
                        state.needReadHeader = true;

                        var cmd = (BasicCommand)serializer.deserializeCommand(readable, state.commandId, state.commandLength);

                        // Handlers run on the receive thread while locker is held.
                        HandleCommand(cmd);
                    }
                    else
                    {
                        break;
                    }
                }
            } while (readable.readableBytes() > 0);
        }
        catch (Exception e)
        {
            Debug.LogError("Ошибка при получении данны: " + e);
        }
    }

    /// <summary>
    /// A serialization failure drops only that command. A send failure calls Disconnect and then
    /// the connection error handler. Because Disconnect clears sendThread, the send loop ends at
    /// its next check.
    /// </summary>
    private void SendPackage(BasicCommand msg)
    {
        byte[] buff;
        try
        {
            var package = SerializeToByteArray(msg);
            buff = Array.ConvertAll(package, (b) => b);
        }
        catch (Exception e)
        {
            Debug.LogError("Ошибка сериализации: " + e);
            return;
        }

        try
        {
           socket.Send(buff);
        }
        catch (Exception e)
        {
            Debug.LogWarning("Ошибка отправки сообщения: socket.Connected" + socket.Connected + e);
            Disconnect();
            connectionErrorHandler.TryCall();
        }
    }


    /// <summary>
    /// A ping request is answered with the pong and is still passed to the command handler like any
    /// other command.
    /// </summary>
    private void HandleCommand(BasicCommand cmd)
    {
        if (cmd is PingRequestType)
        {
            Send(pong);
        }

        if (commandHandler != null)
        {
            commandHandler(cmd);
        }
    }

    /// <summary>
    /// Serializes into a growable buffer that starts at 100 bytes. Then it copies out exactly
    /// writerIndex bytes, which are the bytes written.
    /// </summary>
    private byte[] SerializeToByteArray(BasicCommand message)
    {
        var buffer = new DynamicChannelBuffer(100);

        serializer.serializeCommand(message, buffer);

        var writerIndex = buffer.writerIndex();

        var bytes = new byte[writerIndex];

        Array.Copy(buffer.array(), bytes, writerIndex);

        return bytes;
    }
}
