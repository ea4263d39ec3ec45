using System;
using System.Linq;
using generated.com.albevex.orbix.messages.client;
using generated.com.albevex.orbix.messages.server;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.world.model.sectors;
using src.Interfaces;
using UnityEngine;
using Xunit;

// Jobs that reach what the host gives scene 1 (pages, prefabs, the core's effect, DebugService), run as JobTests runs them.
[Collection("Game statics")]
public class SceneJobTests : IDisposable
{
    readonly JobTests job;
    EnterAccount other;

    public SceneJobTests()
    {
        // A second player, logged in on the stand-in before the host starts.
        job = new JobTests(server => other = (EnterAccount)server.MainStub.Handle(new Login(), null)[0]);
        // The start's last step: the tutorial's first menu change, two frames after the windows are built.
        EngineLoop.Run(3);
    }

    public void Dispose()
    {
        job.Dispose();
    }

    static T Get<T>() => JobTests.Get<T>();

    static MainMenuController Menu => MainMenuController.Instance;

    [Fact]
    public void TheTopsWindowsPlayersTabShowsTheServersRating()
    {
        // The left menu's tops button, then the players' tab (the league tab it opens on loads none for a new player).
        Menu.ChangeState(MainMenuState.TopsWindow, true, true);
        var clanWindow = RootModel.instance.rootContext.ClanWindow;
        JobTests.Reply<GetTopResponse>(clanWindow.Tabs.GetItem(1).OnClickTab);
        StartTests.Until(() => clanWindow.TopPlayers.Count == 2);

        Assert.Equal(MainMenuState.TopsWindow, Menu.CurrentState);
        Assert.Equal(new[] { job.Kept.profileId, other.userProfileStructure.profileId }.OrderBy(x => x), clanWindow.TopPlayers.Items.Select(p => p.Id).OrderBy(x => x));
    }

    [Fact]
    public void ThePlayerPopupsVisitLoadsHisPlanet()
    {
        var button = new PopUpBtnContext { Type = PopUpBtnContext.PopUpBtnType.PlayerVisit, id = other.userProfileStructure.profileId };
        JobTests.Reply<GetUserProfileSuccessed>(button.OnClick);
        StartTests.Until(() => Get<IGameManager>().GetCurrentState() == GameState.Visit);

        Assert.IsType<VisitPlanet>(Get<IProfiles>().CurrentPlanet);
        Assert.Equal(other.userProfileStructure.name, Get<IProfiles>().CurrentProfile.Name);
        Assert.Equal(MainMenuState.Visit, Menu.CurrentState);
    }

    [Fact]
    public void ActivatingTheCorePlaysItsEffectUntilTheSourcesAreBack()
    {
        // The core's dialog button.
        var core = (Core)Get<IProfiles>().UserPlanet.Core;
        JobTests.Reply<ActivateCoreResponse>(core.TryStartCoreActivation);

        Assert.True(core.activateEffect.gameObject.activeSelf);
        Assert.True(core.LastActiveTime > 0);
        StartTests.Until(() => !core.activateEffect.gameObject.activeSelf);
        Assert.False(core.activateEffect.gameObject.activeSelf);
    }

    [Fact]
    public void BuyingAnIslandPlacesItOnBothSides()
    {
        var planet = Get<IProfiles>().UserPlanet;
        // The shop's island card puts the prototype at the first free place; the popup's confirm buys it.
        Get<ISectorUIManager>().TryBuildItem(new ShopItemContext { IsIslandCard = true });
        Assert.True(planet.IsIslandPrototype);
        JobTests.Reply<BuyIslandResponse>(planet.TryBuyIsland);

        Assert.False(planet.IsIslandPrototype);
        Assert.Equal(1, planet.GetIslandsCount());
        Assert.Single(job.Kept.planet.islandsLayer1);
    }

    [Fact]
    public void AnObstacleOnASectorShowsAndItsRemovalStartsOnBothSides()
    {
        // The server's planet has a tree on a free sector at the next login.
        var planet = Get<IProfiles>().UserPlanet;
        int index = Enumerable.Range(1, planet.GetSectorsCount() - 1).First(i => planet.GetSector(i).IsReadyForNewBuilding());
        var kept = job.Kept.planet.sectors.Single(s => s.id == planet.GetSector(index).GetId());
        kept.obstacle = 1;
        job.Restart();
        planet = Get<IProfiles>().UserPlanet;
        var obstacle = planet.GetSector(index).GetObstacle();
        Assert.NotNull(obstacle);
        Assert.Same(planet.GetSector(index).transform, obstacle.GetGameObject().transform.parent);
        // A tap on the sector selects it; the removal dialog's button.
        planet.SetSelectedSector(planet.GetSector(index));
        var reply = JobTests.Reply<RemoveObstacleResponse>(obstacle.TryStartDestruction);

        Assert.Equal(0, reply.status);
        Assert.Same(planet.GetSector(index), Get<IBuilderManager>().Sector);
        Assert.Equal(0, kept.obstacle);
    }

    [Fact]
    public void ALoggedExceptionReachesTheServerAsACrashLog()
    {
        Debug.LogException(new InvalidOperationException("boom"));
        StartTests.Until(() => job.Player.crashLogs.Count > 0);

        Assert.Contains("InvalidOperationException: boom", job.Player.crashLogs.Single());
        // The job helper has it too, and would fail the job on it.
        Assert.Contains("InvalidOperationException: boom", job.exceptions.Single());
        job.exceptions.Clear();
    }
}
