// Stand-in for the game's PvP socket server (part of stubs/GameServer): one bot battle per request (the player is its
// only participant), the player's actions echoed back as the battle's tacts every TactMs, Ping answered with Pong
// and the client pinged every second. Each battle's creation and tacts are kept, and a replay request gets them back.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using Albevex.Ported.Netty;
using Albevex.Serialization;
using generated.com.albevex.orbix.messages.client;
using generated.com.albevex.orbix.messages.server;
using generated.com.albevex.pvp.messages.battle.client;
using generated.com.albevex.pvp.messages.battle.server;
using generated.com.albevex.pvp.messages.handshake.client;
using generated.com.albevex.pvp.messages.handshake.server;
using generated.com.albevex.pvp.model;

class StubPvp
{
    // The tacts' period: 25 of the client's 20 ms fixed frames. A test may shorten it (to 100 ms or less), so that a duel runs
    // as fast as the client can step it (the client speeds up to catch up with tacts that come early).
    public int TactMs = 500;

    class Conn
    {
        public TcpClient client;
        public NetworkStream stream;
        public long battleId;
        public int tactNum;
        public bool started;
        public int profileId;
        public PvpBattleStatusStructure status;
        public readonly List<PvpActionStructure> pending = new List<PvpActionStructure>();
    }

    readonly GameServer server;
    readonly List<Conn> conns = new List<Conn>();
    readonly Random random = new Random();
    long nextBattleId = 1000000;
    // Each battle as it was created, and its tacts by number (tact 0 carries nothing).
    readonly Dictionary<long, PvpBattleCreated> created = new Dictionary<long, PvpBattleCreated>();
    readonly Dictionary<long, List<PvpTactStructure>> tacts = new Dictionary<long, List<PvpTactStructure>>();

    public StubPvp(GameServer server)
    {
        this.server = server;
    }

    public void Accept(TcpClient client)
    {
        var c = new Conn { client = client, stream = client.GetStream() };
        lock (conns) conns.Add(c);
        new Thread(() => Read(c)) { IsBackground = true }.Start();
        new Thread(() => Beat(c)) { IsBackground = true }.Start();
    }

    public void CloseAll()
    {
        lock (conns) foreach (var c in conns) c.client.Close();
    }

    void Read(Conn c)
    {
        var buf = new DynamicChannelBuffer(1024);
        var chunk = new byte[4096];
        try
        {
            int n;
            while ((n = c.stream.Read(chunk, 0, chunk.Length)) > 0)
            {
                buf.writeBytes(chunk, 0, n);
                while (buf.readableBytes() >= 7)
                {
                    buf.markReaderIndex();
                    long header = server.Serializer.deserializeHeader(buf);
                    short id = BinaryCommandHeaderUtils.getCommandIdFrom(header);
                    int length = BinaryCommandHeaderUtils.getCommandLengthFrom(header);
                    if (buf.readableBytes() < length)
                    {
                        buf.resetReaderIndex();
                        break;
                    }
                    int end = buf.readerIndex() + length;
                    var cmd = (BasicCommand)server.Serializer.deserializeCommand(buf, id, length);
                    buf.readerIndex(end);
                    lock (c) Handle(c, cmd);
                }
                var rest = new byte[buf.readableBytes()];
                buf.readBytes(rest);
                buf = new DynamicChannelBuffer(1024);
                buf.writeBytes(rest, 0, rest.Length);
            }
        }
        catch (Exception e)
        {
            if (c.client.Connected) Console.WriteLine("PvP: " + e.Message);
        }
        c.client.Close();
        lock (conns) conns.Remove(c);
    }

    /// <summary>Pings the client every second and, while a battle runs, sends its tacts.</summary>
    void Beat(Conn c)
    {
        int ms = 0, step = Math.Min(100, TactMs);
        while (c.client.Connected)
        {
            Thread.Sleep(step);
            ms += step;
            lock (c)
            {
                if (ms % 1000 < step) Send(c, new Ping());
                if (c.started && ms % TactMs == 0)
                {
                    Send(c, new PvpTact { battleId = c.battleId, tactNum = ++c.tactNum, pvpActions = c.pending.ToArray() });
                    lock (tacts) tacts[c.battleId].Add(new PvpTactStructure { pvpActions = c.pending.ToArray() });
                    c.pending.Clear();
                }
            }
        }
    }

    void Handle(Conn c, BasicCommand cmd)
    {
        if (cmd is Ping) Send(c, new Pong());
        var create = cmd as PvpCreateBattleRequest;
        if (create != null)
        {
            StubMain.Player p;
            lock (server.MainStub) server.MainStub.players.TryGetValue(create.profileId, out p);
            c.battleId = nextBattleId++;
            c.profileId = create.profileId;
            c.tactNum = 0;
            c.started = false;
            var u = p == null ? null : p.profile;
            var me = new PvpProfileStructure { platformId = create.platformId, profileId = create.profileId };
            if (u != null)
            {
                me.name = u.name; me.gem = u.gem; me.cups = u.cups; me.experience = u.experience; me.planet = u.planet;
                me.resources = StubMain.Stored(u);
            }
            var battle = new PvpBattleCreated { battleType = create.battleType, battleId = c.battleId, participants = new[] { me }, seed = random.Next(), miningCamps = new short[] { 0, 4, 0, 4 } };
            lock (tacts)
            {
                created[c.battleId] = battle;
                tacts[c.battleId] = new List<PvpTactStructure> { new PvpTactStructure { pvpActions = new PvpActionStructure[0] } };
            }
            Send(c, battle);
        }
        var replay = cmd as PvpReplayRequest;
        if (replay != null)
        {
            PvpBattleCreated b;
            lock (tacts)
                if (created.TryGetValue(replay.battleId, out b))
                    Send(c, new PvpBattleTacts { battleType = b.battleType, battleId = b.battleId, participants = b.participants, seed = b.seed, miningCamps = b.miningCamps, tacts = tacts[b.battleId].ToArray() });
                else
                    Send(c, new PvpLoginError { error = 1 });
        }
        var ready = cmd as PvpReadyForBattle;
        if (ready != null && ready.battleId == c.battleId)
        {
            c.started = true;
            Send(c, new StartPvpBattle { battleId = c.battleId, sessionKey = Guid.NewGuid().ToString("N"), playerNum = 0 });
        }
        var action = cmd as PvpAction;
        if (action != null && c.started) c.pending.Add(action.actionStructure);
        var status = cmd as PvpBattleStatus;
        if (status != null && status.battleStatusStructure != null && status.battleId == c.battleId) c.status = status.battleStatusStructure;
        if (status != null && status.battleStatusStructure != null && status.battleStatusStructure.isFinal || cmd is PvpEndBattle || cmd is PvpCancelBattle)
        {
            if (c.battleId != 0) Send(c, End(c));
            c.started = false;
            c.battleId = 0;
            c.status = null;
        }
    }

    /// <summary>The duel's end from the player's last status: each side's points are the damage it did to the other's town hall; more
    /// than the other's is a win (battleResult 1, 10 cups and a chest, as a random attack's win gives), fewer a defeat (2,
    /// down to 5 cups), as many a draw (0). The player's cups and chests are kept by the main stand-in.</summary>
    PvpEndBattle End(Conn c)
    {
        int mine = 0, theirs = 0;
        if (c.status != null && c.status.points != null && c.status.points.Length == 2)
        {
            mine = c.status.points[c.status.playerNum];
            theirs = c.status.points[1 - c.status.playerNum];
        }
        short result = (short)(mine > theirs ? 1 : mine < theirs ? 2 : 0);
        int cups = 0, chest = -1;
        lock (server.MainStub)
        {
            StubMain.Player p;
            if (server.MainStub.players.TryGetValue(c.profileId, out p))
            {
                cups = result == 1 ? StubMain.WIN_CUPS : result == 2 ? -Math.Min(StubMain.DEFEAT_CUPS, p.profile.cups) : 0;
                server.MainStub.AddCups(p.profile, cups);
                if (result == 1) chest = server.MainStub.WonChest(p);
            }
        }
        return new PvpEndBattle { battleId = c.battleId, battleResult = result, chestTypeId = chest, cups = cups, confirmed = true };
    }

    void Send(Conn c, BasicCommand cmd)
    {
        var buffer = new DynamicChannelBuffer(100);
        server.Serializer.serializeCommand(cmd, buffer);
        try { c.stream.Write(buffer.array(), 0, buffer.writerIndex()); }
        catch (Exception) { c.client.Close(); }
    }
}
