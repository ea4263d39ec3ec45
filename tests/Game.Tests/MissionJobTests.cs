using System;
using System.Linq;
using generated.com.albevex.orbix.messages.client;
using generated.com.albevex.orbix.messages.mission;
using generated.com.albevex.orbix.messages.server;
using ru.albevex.orbix.attack;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.world.model.buildings;
using Xunit;

// Missions, a visit's help and a replay on the started host, against the servers' stand-in.
[Collection("Game statics")]
public class MissionJobTests : IDisposable
{
    readonly JobTests job;
    GameServer server;

    public MissionJobTests()
    {
        job = new JobTests(s => server = s);
    }

    public void Dispose()
    {
        job.Dispose();
    }

    static T Get<T>() => JobTests.Get<T>();

    // The missions window's list, once loaded.
    static MissionWinContext OpenMissions()
    {
        var win = RootModel.instance.rootContext.MissionWin;
        JobTests.Reply<GetMissionsResponse>(win.InitMissons);
        StartTests.Until(() => !win.IsLoading);
        return win;
    }

    [Fact]
    public void AMissionWonKeepsItsStarsAndChestAfterASecondLogin()
    {
        var win = OpenMissions();
        Assert.Equal(new[] { 1, 2, 3 }, Enumerable.Range(0, win.Missions.Count).Select(i => win.Missions.GetItem(i).Id));
        // The selected mission's attack button; then every building of the mission's planet falls to the attack.
        JobTests.Reply<StartMissionResponse>(win.Missions.GetItem(0).Attack);
        StartTests.Until(() => Get<IGameManager>().GetCurrentState() == GameState.Attack);
        Assert.IsType<MissionPlanet>(Get<IProfiles>().CurrentPlanet);
        var planet = Get<IProfiles>().CurrentPlanet;
        var buildings = Enumerable.Range(0, planet.GetSectorsCount()).Select(i => planet.GetSector(i).GetBuilding()).OfType<Building>().ToList();
        var result = JobTests.Reply<AttackResultMissionResponse>(() => buildings.ForEach(b => b.SetDamage(b.GetHP())));

        Assert.Equal(0, result.status);
        Assert.Equal(3, Get<IBattleStats>().Stars);
        Assert.Equal(30, Get<UserProfileManager>().GetExperience());
        Assert.Equal(30, job.Kept.experience);

        // A second start of the game logs the same player in: the list shows the stars and the earned chest.
        StartTests.NewProcess();
        StartTests.StartHost("http://127.0.0.1:" + server.Port);
        win = OpenMissions();
        var first = win.Missions.GetItem(0);
        Assert.Equal(new object[] { true, 3, true }, new object[] { first.IsPassed, first.Stars, first.HaveChest });
        Assert.Equal(3, win.MyStar);
    }
}
