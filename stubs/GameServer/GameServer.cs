// Stand-in for the game's servers: a plain stand-in that lets the project's code run, not the real servers.
// One HttpListener on http://127.0.0.1:<port>/ serves the main server (any path), the clan server (a path
// containing /clan/) and the stats GET, one request at a time in the order they came (a player's purchase before the
// clan creation it pays for); a TcpListener on 127.0.0.1:<pvpPort> (default port+1) serves PvP.
// Run: dotnet run --project stubs/GameServer -- <port> [pvpPort]. In-process: GameServer.Start(port), Stop(), and Start() again.
// Frames are decoded and encoded with the project's own serializers; state is kept in memory only.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using Albevex.Common;
using Albevex.Serialization;
using Albevex.Serialization.runtime;
using generated;

public class GameServer
{
    public const string SESSION_ID_HEADER = "X-ALBEVEX-CORP-SID";

    public readonly int Port;
    public readonly int PvpPort;
    internal readonly BinarySerializer Serializer;
    internal readonly CommandHttpMessageConverter Converter;
    internal readonly StubMain MainStub;
    internal readonly StubClan Clan;
    internal readonly StubPvp Pvp;
    readonly HttpListener http = new HttpListener();
    readonly TcpListener tcp;
    volatile bool running = true;

    GameServer(int port, int pvpPort)
    {
        Port = port;
        PvpPort = pvpPort;
        var logger = new QuietLogger();
        var context = new ApplicationContext(logger);
        context.merge(OrbixClanModuleContext.INSTANCE);
        context.merge(OrbixModuleContext.INSTANCE);
        Serializer = context.serializer;
        known = Serializer;
        Converter = new CommandHttpMessageConverter(logger, Serializer);
        MainStub = new StubMain(FindData());
        Clan = new StubClan(MainStub);
        Pvp = new StubPvp(this);
        http.Prefixes.Add("http://127.0.0.1:" + port + "/");
        tcp = new TcpListener(IPAddress.Loopback, pvpPort);
    }

    public static GameServer Start(int port, int pvpPort = 0)
    {
        var server = new GameServer(port, pvpPort == 0 ? port + 1 : pvpPort);
        server.Start();
        return server;
    }

    /// <summary>Answers on its ports: after Stop, again on the same state (the players are kept).</summary>
    public void Start()
    {
        running = true;
        http.Start();
        tcp.Start();
        new Thread(HttpLoop) { IsBackground = true }.Start();
        new Thread(TcpLoop) { IsBackground = true }.Start();
    }

    public void Stop()
    {
        running = false;
        http.Stop();
        tcp.Stop();
        Pvp.CloseAll();
    }

    /// <summary>The game data file: copied beside the program, else src/Resources/GameData.json above the working folder.</summary>
    static string FindData()
    {
        var path = Path.Combine(AppContext.BaseDirectory, "GameData.json");
        for (var dir = new DirectoryInfo(Directory.GetCurrentDirectory()); !File.Exists(path) && dir != null; dir = dir.Parent)
            path = Path.Combine(dir.FullName, "src", "Resources", "GameData.json");
        return path;
    }

    public static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
        var server = Start(port, args.Length > 1 ? int.Parse(args[1]) : 0);
        Console.WriteLine("Game server stand-in: main http://127.0.0.1:" + port + "/orbix_android-1.0/, clan http://127.0.0.1:" + port
            + "/orbix_android-1.0/clan/, stats http://127.0.0.1:" + port + "/orbix_android_stat/, PvP 127.0.0.1:" + server.PvpPort);
        Thread.Sleep(Timeout.Infinite);
    }

    void HttpLoop()
    {
        while (running)
        {
            HttpListenerContext ctx;
            try { ctx = http.GetContext(); }
            catch (Exception) { return; }
            Serve(ctx);
        }
    }

    void TcpLoop()
    {
        while (running)
        {
            TcpClient client;
            try { client = tcp.AcceptTcpClient(); }
            catch (Exception) { return; }
            Pvp.Accept(client);
        }
    }

    void Serve(HttpListenerContext ctx)
    {
        byte[] body;
        try
        {
            if (ctx.Request.HttpMethod != "POST")
            {
                body = new byte[0];
            }
            else
            {
                var input = new MemoryStream();
                ctx.Request.InputStream.CopyTo(input);
                input.Position = 0;
                string sid = ctx.Request.Headers[SESSION_ID_HEADER];
                bool clan = ctx.Request.Url.AbsolutePath.Contains("/clan/");
                var replies = new List<BasicCommand>();
                bool authorized = true;
                lock (MainStub)
                {
                    foreach (BasicCommand cmd in Converter.readFromStream(input))
                    {
                        var r = clan ? Clan.Handle(cmd, sid) : MainStub.Handle(cmd, sid);
                        if (r == null) { authorized = false; break; }
                        replies.AddRange(r);
                    }
                }
                if (!authorized)
                {
                    body = System.Text.Encoding.UTF8.GetBytes("401 Unauthorized");
                }
                else
                {
                    var output = new MemoryStream();
                    foreach (var r in replies)
                    {
                        var bytes = Converter.serializeToByteArray(r);
                        output.Write(bytes, 0, bytes.Length);
                    }
                    body = output.ToArray();
                }
            }
        }
        catch (Exception e)
        {
            Console.WriteLine(e);
            body = System.Text.Encoding.UTF8.GetBytes("400 Bad Request");
        }
        try
        {
            ctx.Response.StatusCode = 200;
            ctx.Response.ContentLength64 = body.Length;
            ctx.Response.OutputStream.Write(body, 0, body.Length);
            ctx.Response.Close();
        }
        catch (Exception) { }
    }

    static BinarySerializer known;
    static readonly Dictionary<string, List<Type>> commandTypes = new Dictionary<string, List<Type>>();

    /// <summary>Creates the command of that class name, picking the one whose namespace is nearest to the request's.</summary>
    internal static BasicCommand Create(string name, Type near)
    {
        lock (commandTypes)
        {
            if (commandTypes.Count == 0)
                foreach (var t in typeof(BasicCommand).Assembly.GetTypes())
                    if (!t.IsAbstract && typeof(BasicCommand).IsAssignableFrom(t) && known.canSerializeCommand(t))
                    {
                        if (!commandTypes.ContainsKey(t.Name)) commandTypes[t.Name] = new List<Type>();
                        commandTypes[t.Name].Add(t);
                    }
        }
        List<Type> types;
        if (!commandTypes.TryGetValue(name, out types)) return null;
        var best = types.OrderByDescending(t => Common(t.Namespace ?? "", near.Namespace ?? "")).First();
        var command = (BasicCommand)Activator.CreateInstance(best);
        Fill(command, 0);
        return command;
    }

    /// <summary>Gives empty structures to the structure fields left null, which the serializers write without a null mark.</summary>
    static void Fill(object o, int depth)
    {
        foreach (var f in o.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            if (depth < 4 && f.GetValue(o) == null && typeof(BasicStructure).IsAssignableFrom(f.FieldType) && !f.FieldType.IsAbstract)
            {
                var v = Activator.CreateInstance(f.FieldType);
                Fill(v, depth + 1);
                f.SetValue(o, v);
            }
    }

    static int Common(string a, string b)
    {
        int i = 0;
        while (i < a.Length && i < b.Length && a[i] == b[i]) i++;
        return i;
    }

    /// <summary>Sets a public field if the command has it (status codes, optional lists).</summary>
    internal static void Set(object o, string field, object value)
    {
        var f = o.GetType().GetField(field, BindingFlags.Public | BindingFlags.Instance);
        if (f != null) f.SetValue(o, value == null || f.FieldType.IsInstanceOfType(value) ? value : Convert.ChangeType(value, f.FieldType));
    }

    internal static int Now()
    {
        return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    }

    class QuietLogger : Logger
    {
        public override void trace(string message) { }
        public override void debug(string message) { }
        public override void info(string message) { }
        public override void warn(string message) { Console.WriteLine(message); }
        public override void error(string message) { Console.WriteLine(message); }
        public override void error(string message, Exception e) { Console.WriteLine(message + " " + e); }
    }
}
