using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Albevex.Serialization;
using generated.com.albevex.orbix.messages.server;
using generated.com.albevex.pvp.messages.handshake.client;
using generated.com.albevex.pvp.messages.handshake.server;
using Assets.Loader;
using Assets.World.Terrain;
using ru.albevex.orbix;
using ru.albevex.orbix.depend;
using ru.albevex.orbix.network;
using ru.albevex.orbix.network.Soket;
using ru.albevex.orbix.settings;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.data;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.world.model.buildings;
using ru.albevex.orbix.world.model.sectors;
using ru.albevex.orbix.world.units;
using ru.albevex.orbix.world.utils;
using UnityEngine;
using Xunit;
using ClanEnterAccount = generated.com.albevex.clanserver.messages.response.EnterAccount;

// The client's own connections against the server stand-in (stubs/GameServer) on free loopback ports.
[Collection("Game statics")]
public class ServerTests : IDisposable
{
    public class Host : MonoBehaviour { }

    readonly GameServer server;
    readonly IoC.IContainer container;
    readonly MonoBehaviour host;

    public ServerTests()
    {
        var ports = FreePorts();
        server = GameServer.Start(ports[0], ports[1]);
        Settings.SERVER_URL_MAIN = "http://127.0.0.1:" + server.Port + "/orbix_android-1.0/";
        Settings.SERVER_URL_CLAN = "http://127.0.0.1:" + server.Port + "/orbix_android-1.0/clan/";
        Settings.SOCKET_SERVER_URL = "127.0.0.1";
        Settings.SOCKET_SERVER_PORT = server.PvpPort;
        PlayerPrefs.DeleteAll();
        // As in the scene, RootModel is awake before the context root is built.
        if (RootModel.instance == null)
            new GameObject("RootModel").AddComponent<RootModel>();
        container = new Main().container;
        // The game data, in the scene's DataProvider as the host fills it, indexed as ApplicationManager starts.
        DataProvider.LoadFrom(File.ReadAllText(DataFile()));
        container.Build<IGameDataManager>().Initialize();
        host = new GameObject("host").AddComponent<Host>();
    }

    public void Dispose()
    {
        server.Stop();
        PlayerPrefs.DeleteAll();
        MonoInjection.Container = null;
    }

    static string DataFile([CallerFilePath] string here = "")
    {
        return Path.Combine(Path.GetDirectoryName(here), "..", "..", "src", "Resources", "GameData.json");
    }

    // Two distinct free ports: both are held until both are known.
    static int[] FreePorts()
    {
        var l = new[] { new TcpListener(IPAddress.Loopback, 0), new TcpListener(IPAddress.Loopback, 0) };
        foreach (var x in l) x.Start();
        var ports = l.Select(x => ((IPEndPoint)x.LocalEndpoint).Port).ToArray();
        foreach (var x in l) x.Stop();
        return ports;
    }

    static void Until(Func<bool> done, Action pump = null)
    {
        for (int i = 0; i < 500 && !done(); i++)
        {
            EngineLoop.Step(1f / 30f);
            if (pump != null) pump();
            Thread.Sleep(10);
        }
    }

    /// <summary>Logs in with the saved id and key as GameManager.Connect does; returns EnterAccount or LoginError.</summary>
    BasicCommand Login(MainConnection connection)
    {
        BasicCommand reply = null;
        Action<BasicCommand> onError = cmd => reply = cmd;
        connection.AddListener(typeof(LoginError), onError);
        connection.Initialize(host, cmd => reply = cmd);
        Until(() => reply != null);
        connection.RemoveListener(typeof(LoginError), onError);
        return reply;
    }

    // The player's planet as GameManager.OnEnterAccount builds it from the login reply.
    void LoadPlanet(EnterAccount enter)
    {
        // ApplicationManager's prefab lists, as placeholder prefabs with the components the planet looks up on them.
        var prefabs = container.Build<IGamePrefabManager>();
        var terrains = Enum.GetValues(typeof(TerrainType)).Cast<int>();
        var none = new UniquePrefab[0];
        prefabs.InitBuildingsPrefabs(BuildingType.buildings.Select(b => new BuldingPrefabs { uniqueId = b.Key, prefabs = new[] { Prefab("Building", b.Key, b.Value.BuildingClass == typeof(TownhallBuilding) ? new[] { typeof(TownhallInformer) } : new Type[0]).prefab } }).ToArray());
        prefabs.InitSectorsPrefabs(terrains.Select(i => Prefab("Sector", i)).ToArray());
        prefabs.InitCoversPrefabs(DataProvider.Instance.CampLimitData.Select(r => Prefab("Cover", r.THLevel, typeof(Cover))).ToArray());
        prefabs.InitObstaclesPrefabs(none);
        prefabs.IniFrontDecor(none);
        prefabs.IniBacktDecor(none);
        prefabs.InitShapesPrefabs(none);
        prefabs.InitUnitsPrefabs(new[] { Prefab("Unit", -1, typeof(BuilderController)), Prefab("Unit", -2, typeof(SheepController)), Prefab("Unit", -3, typeof(PeasantController)), Prefab("Unit", -4, typeof(PeasantController)) });
        prefabs.InitOtherDecorPrefabs(new[] { Prefab("OtherDecor", 0, typeof(Core)), Prefab("OtherDecor", 1, typeof(CampLimitsManager)), Prefab("OtherDecor", 2, typeof(PlanetUndergroundSource)) });
        container.Build<IPlanetManager>().Initialize<UserPlanet>(enter.userProfileStructure, host.transform);
    }

    static UniquePrefab Prefab(string kind, int id, params Type[] components)
    {
        var prefab = Resources.Load<GameObject>("Prefabs/" + kind + id);
        foreach (var t in components) if (!prefab.GetComponent(t)) Wire(prefab.AddComponent(t));
        return new UniquePrefab { uniqueId = id, prefab = prefab };
    }

    // As the prefab is saved: a component's object references point at children, its component references at ones on its own object.
    static void Wire(Component c)
    {
        foreach (var f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            if (f.FieldType == typeof(GameObject) && !(GameObject)f.GetValue(c))
            {
                var child = new GameObject(f.Name);
                child.transform.SetParent(c.transform, false);
                f.SetValue(c, child);
            }
            else if (typeof(Component).IsAssignableFrom(f.FieldType) && !f.FieldType.IsAbstract && !(Component)f.GetValue(c))
            {
                var other = c.GetComponents<Component>().FirstOrDefault(x => x.GetType() == f.FieldType);
                f.SetValue(c, other ? other : c.gameObject.AddComponent(f.FieldType));
                if (!other) Wire((Component)f.GetValue(c));
            }
    }

    EnterAccount LoginAndSave(MainConnection connection)
    {
        var enter = (EnterAccount)Login(connection);
        var platform = (AndroidPlatform)container.Build<IPlatformDependent>();
        platform.SetLogin(enter.userProfileStructure.profileId.ToString());
        platform.SetAuthKey(enter.authKey);
        return enter;
    }

    [Fact]
    public void FirstLoginCreatesAPlayerAndTheSavedKeyGivesItBack()
    {
        var connection = (MainConnection)container.Build<IConnection>();
        var first = LoginAndSave(connection);

        var second = Login(connection) as EnterAccount;

        Assert.NotEqual(0, first.userProfileStructure.profileId);
        Assert.Equal(first.userProfileStructure.profileId, second.userProfileStructure.profileId);
        Assert.Equal(1, second.userProfileStructure.planet.sectors[0].categoryId);
        Assert.Equal(first.userProfileStructure.planet.sectors.Length, second.userProfileStructure.planet.sectors.Length);
        Assert.NotEqual(first.sessionKey, second.sessionKey);
        Assert.Equal(second.sessionKey, connection.GetSessinKey());
    }

    [Fact]
    public void AWrongAuthKeyIsRefused()
    {
        var connection = (MainConnection)container.Build<IConnection>();
        LoginAndSave(connection);
        ((AndroidPlatform)container.Build<IPlatformDependent>()).SetAuthKey("wrong");

        Assert.IsType<LoginError>(Login(connection));
    }

    [Fact]
    public void TheClanLoginOfANewClanReturnsIt()
    {
        var enter = LoginAndSave((MainConnection)container.Build<IConnection>());
        LoadPlanet(enter);
        var clan = new ClanContext { Name = "Stars", IconName = "clan_icons/clan_icon_3", Description = "d", MinRating = 0, ClanTypeId = 0 };
        ClanEnterAccount reply = null;

        ((ClanConnection)container.Build<IClanConnection>()).Initialize(host, ClanLoginType.OnCreate, clan, cmd => reply = cmd as ClanEnterAccount);
        Until(() => reply != null);

        Assert.Equal(0, reply.serviceResult);
        Assert.Equal("Stars", reply.clan.name);
        Assert.Equal(enter.userProfileStructure.profileId, reply.clan.members[0].profileId);
    }

    [Fact]
    public void APvpBattleRequestGetsItsBattleCreated()
    {
        // As ApplicationManager starts the game: sounds set up, GameManager given the scene's loader (no informer panels here).
        var loaderObject = new GameObject("Loader");
        loaderObject.AddComponent<Camera>();
        loaderObject.AddComponent<UIPanel>();
        var loader = loaderObject.AddComponent<LoaderService>();
        loader.informers = new LoaderInformer[0];
        container.Build<ISoundManager>().Initialize(new GameObject("SoundManager"), host);
        container.Build<IGameManager>().Init(loader, host, GameModeEnum.Normal);
        var enter = LoginAndSave((MainConnection)container.Build<IConnection>());
        LoadPlanet(enter);
        var pvp = container.Build<IPvpConnection>();
        bool connected = false;
        PvpBattleCreated created = null;

        pvp.Connect(3, () => connected = true, null);
        Until(() => connected);
        pvp.SendAsync<PvpBattleCreated>(new PvpCreateBattleRequest { profileId = enter.userProfileStructure.profileId, uid = "1", participants = new[] { enter.userProfileStructure.profileId } },
            cmd => created = (PvpBattleCreated)cmd, null, float.PositiveInfinity);
        Until(() => created != null, pvp.Update);
        pvp.Disconnect();

        Assert.Single(created.participants);
        Assert.Equal(enter.userProfileStructure.profileId, created.participants[0].profileId);
        Assert.NotEqual(0, created.battleId);
    }
}
