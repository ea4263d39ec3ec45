using System;
using System.Collections.Generic;
using System.Linq;
using Albevex.Serialization;
using generated.com.albevex.orbix.model;
using generated.com.albevex.orbix.messages.server;
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.input.manager;
using ru.albevex.orbix.input.manager.adapters;
using ru.albevex.orbix.network;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.world.model.buildings;
using src.Interfaces;
using Xunit;

// Player jobs of the started host, as the UI runs them, against the servers' stand-in: the client's state and the stand-in's.
[Collection("Game statics")]
public class JobTests : IDisposable
{
    // A new process with its own data folder, as StartTests sets it up.
    readonly StartTests process = new StartTests();
    readonly GameServer server = GameServer.Start(StartTests.FreePort());
    readonly EnterAccount enter;
    // The exceptions the game logs while the job runs (the engine logs those of MonoBehaviour messages and coroutines):
    // the job fails on any.
    internal readonly List<string> exceptions = new List<string>();

    public JobTests() : this(null)
    {
    }

    // beforeStart runs on the stand-in before the host starts (another player's login, say).
    internal JobTests(Action<GameServer> beforeStart)
    {
        UnityEngine.Application.logMessageReceived += Logged;
        if (beforeStart != null)
            beforeStart(server);
        enter = StartTests.StartHost("http://127.0.0.1:" + server.Port);
        Assert.True(StartTests.loaded);
    }

    public void Dispose()
    {
        UnityEngine.Application.logMessageReceived -= Logged;
        server.Stop();
        process.Dispose();
        Assert.True(exceptions.Count == 0, "The game logged:\n" + string.Join("\n", exceptions));
    }

    internal static T Get<T>() => MonoInjection.Container.Build<T>();

    internal StubMain.Player Player => server.MainStub.players[enter.userProfileStructure.profileId];

    internal UserProfileStructure Kept => Player.profile;

    // A second start of the game against the same stand-in, as StartTests does it: the same player logs in again.
    internal EnterAccount SecondLogin()
    {
        StartTests.NewProcess();
        var second = StartTests.StartHost("http://127.0.0.1:" + server.Port);
        Assert.Equal(enter.userProfileStructure.profileId, second.userProfileStructure.profileId);
        Assert.True(StartTests.loaded);
        return second;
    }

    // Runs act, then the frames until the client has handled the reply of type T (from the main server, or from the
    // connection given).
    internal static T Reply<T>(Action act, IConnection from = null) where T : BasicCommand
    {
        T reply = null;
        (from ?? Get<IConnection>()).AddListener(typeof(T), cmd => reply = (T)cmd);
        act();
        StartTests.Until(() => reply != null);
        Assert.NotNull(reply);
        return reply;
    }

    // A tap on the screen over a world object, as the touch reaches the input handler.
    internal static void Tap(UnityEngine.Transform over)
    {
        Get<IInputManager>().GetAdapter<SelectionAdapter>().ProcessEvent(new InputEvent(InputCommand.Click, UnityEngine.Camera.main.WorldToScreenPoint(over.position)));
    }

    // A tap over the object with each of the attack page's first unit cards selected.
    internal static void DropUnits(UnityEngine.Transform over, int cards)
    {
        for (int i = 0; i < cards; i++)
        {
            RootModel.instance.rootContext.Attack.AvailableUnits.SelectItem(i);
            Tap(over);
        }
    }

    void Logged(string message, string trace, UnityEngine.LogType type)
    {
        if (type == UnityEngine.LogType.Exception)
            lock (exceptions) exceptions.Add(message + "\n" + trace);
    }

    [Fact]
    public void BuildingAGoldMinePlacesItAndPaysForIt()
    {
        var planet = Get<IProfiles>().UserPlanet;
        var mine = Get<IGameDataManager>().GetBuildingData<BuildingData>(101, 1);
        // The shop card puts the prototype on a free sector; the popup's confirm buys it.
        Get<ISectorUIManager>().TryBuildItem(new ShopItemContext { Data = mine });
        var sector = Get<ISectorUIManager>().GetSelectedSector();
        var reply = Reply<CreateBuildingResponse>(planet.TryBuyBuilding);

        Assert.Equal(0, reply.status);
        Assert.False(sector.IsPrototype);
        Assert.Equal(101, sector.GetBuilding().GetId());
        Assert.True(Get<IBuilderManager>().IsBusy);
        var kept = Kept.planet.sectors.Single(s => s.id == sector.GetId());
        Assert.Equal(new[] { 1, 1 }, new int[] { kept.categoryId, kept.buildingId });
        Assert.Equal(850, Kept.wood);
        Assert.Equal(Kept.wood, Get<UserProfileManager>().GetStored().ToServerArray()[4]);
    }

    [Fact]
    public void UpgradingTheTownHallStartsItAndPaysForIt()
    {
        var planet = Get<IProfiles>().UserPlanet;
        // A tap on the town hall's sector selects it; the info window's upgrade button upgrades the selected building.
        planet.SetSelectedSector(planet.GetSector(0));
        var hall = Get<ISectorUIManager>().GetBuilding();
        Reply<UpgradeBuildingResponse>(() => Assert.True(hall.TryStartUpgrade()));

        Assert.Equal(BuildingState.IsBuilt, hall.GetState());
        Assert.Equal(1, hall.GetLevel());
        Assert.Same(planet.GetSector(0), Get<IBuilderManager>().Sector);
        Assert.Equal(1000, Get<UserProfileManager>().GetStored().ToServerArray()[0]);
        Assert.Equal(new[] { 1000, 0 }, new[] { Kept.gold, Kept.wood });
        Assert.Contains(Kept.planet.workers, w => w.layer == 0 && w.sectorId == 0 && w.finishTime > 0);

        // At the next login the hall stands behind the upgrade's fence, until the upgrade is finished for gems.
        SecondLogin();
        var fence = UnityEngine.Object.FindObjectOfType<ru.albevex.orbix.world.effects.UpgradeFenceEffect>();
        Assert.True(fence.IsPlaying);
        var ui = Get<ISectorUIManager>();
        Get<IProfiles>().UserPlanet.SetSelectedSector(Get<IProfiles>().UserPlanet.GetSector(0));
        int price = ui.GetGemBuildTimePrice();
        Reply<BoostUpgradeResponse>(() => ui.BoostProcess(price));
        Assert.False(fence.IsPlaying);
        Assert.Equal(new[] { 2, 2 }, new int[] { ui.GetBuilding().GetLevel(), Kept.planet.sectors[0].buildingLevel });
    }

    [Fact]
    public void RenamingWithAFreeRenameSetsTheNameOnBothSides()
    {
        var root = RootModel.instance.rootContext;
        int free = Get<IGameManager>().RenameAct;
        Assert.True(free > 0);
        // The name box's save button, with the new name typed in.
        root.NameInputBox.Name = "Zed";
        Reply<SetNameResponse>(root.NameInputBox.OnSaveClick);

        Assert.Equal(free - 1, Get<IGameManager>().RenameAct);
        Assert.Equal("Zed", root.Player.Name);
        Assert.Equal("Zed", Get<IProfiles>().UserProfile.Name);
        Assert.Equal("Zed", Kept.name);
    }
}
