/*
 * Starts the game host against a local game server, steps the engine loop until the preloader ends
 * or a dialog opens, and checks the built planet against the EnterAccount the client received. The
 * constructor and Dispose both reset the engine's statics through NewProcess and point the
 * persistent data path at a per-test temporary directory. One test starts twice against the same
 * server and expects the same profile back. The other stops the server, expects the connection
 * error dialog, restarts the server and presses the dialog's button.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Albevex.Serialization;
using generated.com.albevex.orbix.messages.server;
using ru.albevex.orbix.network;
using ru.albevex.orbix.world.model.buildings;
using ru.albevex.orbix.world.model.sectors;
using ru.albevex.orbix.world.utils;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The host's start (scene 0, scene 1, game data, frame loop) against the servers' stand-in, and with no server.
[Collection("Game statics")]
public class StartTests : IDisposable
{
    /// <summary>
    /// A new GUID per test instance keeps each test's saved files apart; the "N" format leaves out
    /// the dashes.
    /// </summary>
    readonly string dir = Path.Combine(Path.GetTempPath(), "start-" + Guid.NewGuid().ToString("N"));

    public StartTests()
    {
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dir);
        // Resetting here as well as in Dispose keeps state left by an earlier test in the
        // collection from reaching this one.
        NewProcess();
    }

    public void Dispose()
    {
        NewProcess();
        SceneManager.SceneBuilder = null;
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", null);
        // The recursive delete removes everything the host wrote under the data path, PlayerPrefs
        // included.
        Directory.Delete(dir, true);
    }

    // What a new process starts from: no objects, no container, no scene singletons, no language chosen; PlayerPrefs stay in their file.
    internal static void NewProcess()
    {
        EngineLoop.Reset();
        Localization.language = null;
        MonoInjection.Container = null;
        RootModel.instance = null;
        // The property is static, so null is passed both as the target and as the new value.
        typeof(MainMenuController).GetProperty("Instance").SetValue(null, null);
    }

    // A free port whose next one (the stand-in's PvP port) is free too.
    internal static int FreePort()
    {
        // For example, if the listener gets 50000 but 50001 is taken, Start throws and the loop
        // tries a new port; finally releases the first listener either way.
        while (true)
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            var next = new TcpListener(IPAddress.Loopback, port + 1);
            try { next.Start(); next.Stop(); return port; }
            catch (SocketException) { }
            finally { l.Stop(); }
        }
    }

    internal static void Until(Func<bool> done)
    {
        // The limit is 900 steps of 1/30 s, about 30 simulated seconds. The short sleep gives the
        // server's threads time to answer, and hitting the limit ends the wait silently, so
        // callers assert afterwards.
        for (int i = 0; i < 900 && !done(); i++)
        {
            EngineLoop.Step(1f / 30f);
            Thread.Sleep(5);
        }
    }

    /// <summary>
    /// Set by the preloader's OnEnd handler and cleared at the start of each StartHost.
    /// </summary>
    internal static bool loaded;

    // Starts the host against url and runs it until the preloader ends or a dialog opens; returns the EnterAccount the
    // client received (null if none).
    internal static EnterAccount StartHost(string url)
    {
        EnterAccount sent = null;
        loaded = false;
        Host.Start(url);
        // The container only exists once the start has built it, so listeners can be added only
        // after this wait.
        Until(() => MonoInjection.Container != null);
        MonoInjection.Container.Build<IConnection>().AddListener(typeof(EnterAccount), cmd => sent = (EnterAccount)cmd);
        MonoInjection.Container.Build<IPreloaderManager>().OnEnd += () => loaded = true;
        // The wait stops on either outcome, so a failed connection ends it through the dialog
        // instead of the step limit.
        Until(() => loaded || MainMenuController.Instance.CurrentState == MainMenuState.DialogWindow);
        return sent;
    }

    static void AssertPlanet(EnterAccount sent)
    {
        var planet = GameObject.Find("World/Planet");
        Assert.True(planet);
        Assert.Equal(sent.userProfileStructure.planet.sectors.Length, planet.GetComponentsInChildren<PlanetSector>().Length);
        var buildings = planet.GetComponentsInChildren<Building>().Select(b => b.GetBuildingTypeId() + "/" + b.GetLevel()).OrderBy(x => x);
        // A buildingId of -1 marks an empty sector. Both sides become sorted "type/level" strings,
        // so the order of components doesn't matter.
        var expected = sent.userProfileStructure.planet.sectors.Where(s => s.buildingId != -1)
            .Select(s => PlanetHelper.GetUniqueBuildingId(s.buildingId, s.categoryId) + "/" + s.buildingLevel).OrderBy(x => x);
        // Keeps the comparison from passing when neither side has any buildings.
        Assert.NotEmpty(expected);
        Assert.Equal(expected, buildings);
    }

    [Fact]
    public void StartLoadsTheStandInsPlanetAndASecondStartLogsTheSamePlayerIn()
    {
        var server = GameServer.Start(FreePort());
        try
        {
            var first = StartHost("http://127.0.0.1:" + server.Port);
            Assert.True(loaded);
            AssertPlanet(first);
            Assert.NotEqual(MainMenuState.DialogWindow, MainMenuController.Instance.CurrentState);

            // Simulates a restart: statics are gone, but the kept PlayerPrefs let the second start
            // log the same profile in.
            NewProcess();
            var second = StartHost("http://127.0.0.1:" + server.Port);
            Assert.True(loaded);
            Assert.Equal(first.userProfileStructure.profileId, second.userProfileStructure.profileId);
            AssertPlanet(second);
        }
        finally
        {
            server.Stop();
        }
    }

    [Fact]
    public void WithNoServerTheStartShowsTheConnectionErrorDialogAndItsButtonReconnectsWhenTheServerIsBack()
    {
        var server = GameServer.Start(FreePort());
        try
        {
            var first = StartHost("http://127.0.0.1:" + server.Port);
            // The stand-in stops answering, and the next start finds no server.
            server.Stop();
            NewProcess();
            Assert.Null(StartHost("http://127.0.0.1:" + server.Port));
            Assert.Equal(MainMenuState.DialogWindow, MainMenuController.Instance.CurrentState);
            Assert.EndsWith("id = 204", RootModel.instance.rootContext.DialogWindow.Description);
            // Sixty more frames show that no background retry loads the planet while the dialog is
            // open.
            EngineLoop.Run(60);
            Assert.False(loaded);
            Assert.False(GameObject.Find("World/Planet"));

            // It answers again with its players kept: the dialog's button logs the same player in, onto his planet.
            server.Start();
            EnterAccount second = null;
            // The failed start built a new container, so the listener is added again on its
            // connection.
            MonoInjection.Container.Build<IConnection>().AddListener(typeof(EnterAccount), cmd => second = (EnterAccount)cmd);
            RootModel.instance.rootContext.DialogWindow.OnSingleButtonClick();
            Until(() => loaded);
            Assert.NotEqual(MainMenuState.DialogWindow, MainMenuController.Instance.CurrentState);
            Assert.Equal(first.userProfileStructure.profileId, second.userProfileStructure.profileId);
            AssertPlanet(second);
        }
        finally
        {
            server.Stop();
        }
    }
}
