using System;
using System.Linq;
using generated.com.albevex.orbix.messages.client;
using generated.com.albevex.orbix.messages.mission;
using generated.com.albevex.orbix.messages.pvp;
using generated.com.albevex.orbix.messages.server;
using ru.albevex.orbix.attack;
using ru.albevex.orbix.network.Soket;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.model;
using Xunit;

// Jobs that look beyond the own planet (missions, visit, random attack) on the started host, against the servers' stand-in.
[Collection("Game statics")]
public class VisitJobTests : IDisposable
{
    readonly JobTests job;
    EnterAccount other;

    public VisitJobTests()
    {
        // A second player, logged in on the stand-in before the host starts.
        job = new JobTests(server => other = (EnterAccount)server.MainStub.Handle(new Login(), null)[0]);
    }

    public void Dispose()
    {
        job.Dispose();
    }

    static T Get<T>() => JobTests.Get<T>();

    [Fact]
    public void OpeningTheMissionsWindowShowsTheServersList()
    {
        var win = RootModel.instance.rootContext.MissionWin;
        var reply = JobTests.Reply<GetMissionsResponse>(win.InitMissons);
        StartTests.Until(() => !win.IsLoading);

        // The stand-in's three missions, none passed: one star group, the first mission selected.
        Assert.Equal(new[] { 1, 2, 3 }, reply.missions.Select(m => m.id));
        Assert.Equal(new[] { 3, 1 }, new[] { win.Missions.Count, win.Stars.Count });
        Assert.True(win.Missions.GetItem(0).IsFirstNotPassed);
        Assert.False(win.IsLoading);
    }


    [Fact]
    public void ARandomAttackCreatesABattleOnTheOtherPlayersPlanet()
    {
        // The bet window's mission load: with PVE mode on the random attack asks the main server for an enemy.
        var reply = JobTests.Reply<RequestBattlePVPResponse>(() => Assert.True(Get<IGameManager>().RequestBattlePVP()));
        StartTests.Until(() => Get<IGameManager>().GetCurrentState() == GameState.Attack);

        Assert.Equal(0, reply.status);
        Assert.Equal(other.userProfileStructure.profileId, reply.enemyProfile.profileId);
        Assert.Equal(reply.battleId, Get<IGameManager>().GetBattleId());
        Assert.Equal(AttackStateEnum.Battle, Get<IAttackManager>().AttackState);
        Assert.IsType<EnemyPlanet>(Get<IProfiles>().CurrentPlanet);
        Assert.Equal(other.userProfileStructure.name, Get<IProfiles>().CurrentProfile.Name);
    }

    [Fact]
    public void ADuelRequestCreatesABattleOnThePvpSocket()
    {
        // The bet window's duel: the session key is restored, then the PvP socket asks for a battle.
        RootModel.instance.rootContext.WindowPvpBet.LoadPvpPlanet(BattleType.DUEL);
        StartTests.Until(() => Get<IGameManager>().GetCurrentState() == GameState.Attack);

        Assert.True(Get<IAttackManager>().IsPVP);
        Assert.Equal(AttackStateEnum.Battle, Get<IAttackManager>().AttackState);
        Assert.IsType<PVPPlanet>(Get<IProfiles>().CurrentPlanet);
        // The PvP stand-in numbers its battles from 1000000.
        Assert.Equal(1000000, Get<IPvpConnectionController>().BattleId);
    }
}
