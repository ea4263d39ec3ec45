using System;
using Albevex.Serialization;
using generated.com.albevex.orbix.messages.server;
using generated.com.albevex.pvp.messages.handshake.client;
using generated.com.albevex.pvp.messages.handshake.server;
using ru.albevex.orbix.depend;
using ru.albevex.orbix.network;
using ru.albevex.orbix.network.Soket;
using ru.albevex.orbix.settings;
using UnityEngine;
using Xunit;
using ClanEnterAccount = generated.com.albevex.clanserver.messages.response.EnterAccount;

// The client's own connections against the server stand-in (stubs/GameServer) on free loopback ports.
[Collection("Game statics")]
public class ServerTests : IDisposable
{
    // A new process with its own data folder, as StartTests sets it up.
    readonly StartTests process = new StartTests();
    readonly GameServer server = GameServer.Start(StartTests.FreePort());
    IoC.IContainer container;
    MonoBehaviour host;

    public void Dispose()
    {
        server.Stop();
        process.Dispose();
    }

    // The host started against the stand-in as the player starts the app, run until the planet is loaded; returns the login.
    EnterAccount Started()
    {
        var enter = StartTests.StartHost("http://127.0.0.1:" + server.Port);
        container = MonoInjection.Container;
        // The scene's ApplicationManager runs the connections' coroutines, as the game hands it to them.
        host = UnityEngine.Object.FindObjectOfType<ru.albevex.orbix.ApplicationManager>();
        return enter;
    }

    /// <summary>Logs in with the saved id and key as GameManager.Connect does; returns EnterAccount or LoginError.</summary>
    BasicCommand Login(MainConnection connection)
    {
        BasicCommand reply = null;
        Action<BasicCommand> onError = cmd => reply = cmd;
        connection.AddListener(typeof(LoginError), onError);
        connection.Initialize(host, cmd => reply = cmd);
        StartTests.Until(() => reply != null);
        connection.RemoveListener(typeof(LoginError), onError);
        return reply;
    }

    [Fact]
    public void FirstLoginCreatesAPlayerAndTheSavedKeyGivesItBack()
    {
        // The game's login, which saves the new player's id and key.
        var first = Started();
        var connection = (MainConnection)container.Build<IConnection>();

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
        Started();
        var connection = (MainConnection)container.Build<IConnection>();
        ((AndroidPlatform)container.Build<IPlatformDependent>()).SetAuthKey("wrong");

        Assert.IsType<LoginError>(Login(connection));
    }

    [Fact]
    public void TheClanLoginOfANewClanReturnsIt()
    {
        var enter = Started();
        // The clan's price in gold, which the stand-in takes.
        server.MainStub.players[enter.userProfileStructure.profileId].profile.gold = 40000;
        var clan = new ClanContext { Name = "Stars", IconName = "clan_icons/clan_icon_3", Description = "d", MinRating = 0, ClanTypeId = 0 };
        ClanEnterAccount reply = null;

        ((ClanConnection)container.Build<IClanConnection>()).Initialize(host, ClanLoginType.OnCreate, clan, cmd => reply = cmd as ClanEnterAccount);
        StartTests.Until(() => reply != null);

        Assert.Equal(0, reply.serviceResult);
        Assert.Equal("Stars", reply.clan.name);
        Assert.Equal(enter.userProfileStructure.profileId, reply.clan.members[0].profileId);
    }

    [Fact]
    public void APvpBattleRequestGetsItsBattleCreated()
    {
        var enter = Started();
        var pvp = container.Build<IPvpConnection>();
        bool connected = false;
        PvpBattleCreated created = null;

        pvp.Connect(3, () => connected = true, null);
        StartTests.Until(() => connected);
        pvp.SendAsync<PvpBattleCreated>(new PvpCreateBattleRequest { profileId = enter.userProfileStructure.profileId, uid = "1", participants = new[] { enter.userProfileStructure.profileId } },
            cmd => created = (PvpBattleCreated)cmd, null, float.PositiveInfinity);
        StartTests.Until(() => created != null);
        pvp.Disconnect();

        Assert.Single(created.participants);
        Assert.Equal(enter.userProfileStructure.profileId, created.participants[0].profileId);
        Assert.NotEqual(0, created.battleId);
    }
}
