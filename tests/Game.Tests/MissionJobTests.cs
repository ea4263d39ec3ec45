using System;
using System.Linq;
using generated.com.albevex.orbix.messages.client;
using generated.com.albevex.orbix.messages.mission;
using generated.com.albevex.orbix.messages.server;
using generated.com.albevex.orbix.messages.pvp;
using ru.albevex.orbix.attack;
using ru.albevex.orbix.network;
using ru.albevex.orbix.gui;
using ru.albevex.orbix.test;
using ru.albevex.orbix.world.BuildingHints;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.world.model.buildings;
using src.PlanetTooltips;
using UnityEngine;
using Xunit;

// Missions, a visit's help and a replay on the started host, against the servers' stand-in.
[Collection("Game statics")]
public class MissionJobTests : IDisposable
{
    readonly JobTests job;
    GameServer server;
    EnterAccount other;

    public MissionJobTests()
    {
        // A second player, logged in on the stand-in before the host starts, upgrading his town hall.
        job = new JobTests(s =>
        {
            server = s;
            other = (EnterAccount)s.MainStub.Handle(new Login(), null)[0];
            s.MainStub.Handle(new UpgradeBuilding { layer = 0, sectorId = 0 }, other.sessionKey);
        });
    }

    public void Dispose()
    {
        job.Dispose();
    }

    static T Get<T>() => JobTests.Get<T>();

    // The main menu's missions button opens the missions page; its list, once loaded.
    internal static MissionWinContext OpenMissions()
    {
        var win = RootModel.instance.rootContext.MissionWin;
        // Past the frames the pages built after the planet stay awake for.
        EngineLoop.Run(3);
        JobTests.Reply<GetMissionsResponse>(() => MainMenuController.Instance.ChangeState(MainMenuState.MissionsWin, true, true));
        StartTests.Until(() => !win.IsLoading);
        Assert.True(SharedObjects.Instance.GuiWindows.Find("MissionsWin").gameObject.activeSelf);
        return win;
    }

    // The blows of an attack that destroys every building of the planet attacked.
    static void DestroyAllBuildings()
    {
        var planet = Get<IProfiles>().CurrentPlanet;
        foreach (var b in Enumerable.Range(0, planet.GetSectorsCount()).Select(i => planet.GetSector(i).GetBuilding()).OfType<Building>().ToList())
            b.SetDamage(b.GetHP());
    }

    [Fact]
    public void AMissionWonKeepsItsStarsAndChestAfterASecondLogin()
    {
        var win = OpenMissions();
        // The stand-in's three missions, none passed yet, the first selected.
        Assert.Equal(3, win.Missions.Count);
        Assert.True(win.Missions.GetItem(0).IsFirstNotPassed);
        // A new player's deck holds a card of each unit type; the selected mission's attack button.
        JobTests.Reply<StartMissionResponse>(win.Missions.GetItem(0).Attack);
        StartTests.Until(() => Get<IGameManager>().GetCurrentState() == GameState.Attack);
        Assert.IsType<MissionPlanet>(Get<IProfiles>().CurrentPlanet);
        // A tap over the town hall for each unit card (the mana pays for three), as the touch reaches the battle's input
        // handler; the units fight in the frame loop until all is destroyed or the attack's time is up.
        AttackResultMissionResponse result = null;
        Get<IConnection>().AddListener(typeof(AttackResultMissionResponse), cmd => result = (AttackResultMissionResponse)cmd);
        JobTests.DropUnits(Get<IProfiles>().CurrentPlanet.GetSector(0).GetBuilding().GetGameObject().transform, 3);
        for (int i = 0; i < 8 && result == null; i++) StartTests.Until(() => result != null);

        // The hall fell, the mine stood when the time was up: a star and its experience on both sides.
        Assert.Equal(0, result.status);
        Assert.Null(Get<IProfiles>().CurrentPlanet.GetSector(0).GetBuilding());
        Assert.Equal(1, Get<IBattleStats>().Stars);
        Assert.Equal(10, Get<UserProfileManager>().GetExperience());
        Assert.Equal(10, job.Kept.experience);

        // A second start of the game logs the same player in: the list shows the stars and the earned chest.
        job.SecondLogin();
        win = OpenMissions();
        var first = win.Missions.GetItem(0);
        Assert.Equal(new object[] { true, 1, true }, new object[] { first.IsPassed, first.Stars, first.HaveChest });
        Assert.Equal(1, win.MyStar);

        // The earned chest's open button: its gems on both sides, and the list shows it no more.
        int gems = job.Kept.gem;
        var chest = JobTests.Reply<OpenMissionChestResponse>(first.OpenChest);
        Assert.Equal(0, chest.status);
        Assert.Equal(gems + chest.chest.gems, job.Kept.gem);
        Assert.Equal(job.Kept.gem, Get<IProfiles>().UserProfile.Gems);
        Assert.False(OpenMissions().Missions.GetItem(0).HaveChest);
    }

    [Fact]
    public void AnUnknownMissionIsRefused()
    {
        var reply = JobTests.Reply<StartMissionResponse>(() => Get<IGameManager>().RequestStartMission(99));

        Assert.NotEqual(0, reply.status);
        Assert.IsNotType<MissionPlanet>(Get<IProfiles>().CurrentPlanet);
        var list = JobTests.Reply<GetMissionsResponse>(RootModel.instance.rootContext.MissionWin.InitMissons);
        Assert.All(list.missions, m => Assert.Equal(0, m.attempt));
    }

    [Fact]
    public void AHelpOnAVisitedPlanetSpeedsHisUpgradeUpOnBothSides()
    {
        var friend = server.MainStub.players[other.userProfileStructure.profileId];
        int finish = friend.profile.planet.workers.Single(w => w.layer == 0).finishTime;
        JobTests.Reply<GetUserProfileSuccessed>(() => Get<IGameManager>().VisitPlanet(other.userProfileStructure.profileId.ToString()));
        StartTests.Until(() => Get<IGameManager>().GetCurrentState() == GameState.Visit);
        var planet = (VisitPlanet)Get<IProfiles>().CurrentPlanet;
        var hall = planet.GetSectorById(0).GetBuilding().GetGameObject();
        // The boost tooltip the visit shows on his town hall, clicked.
        var tooltip = (BoostFriendTooltipBuildingInformer)Get<IHintsController>().GetHintInformer(hall);
        var reply = JobTests.Reply<HelpFriendResponse>(tooltip.OnClick);

        Assert.True(reply.helpWasApplied);
        Assert.Equal(4, planet.CountHelpFriendEnergy);
        Assert.Null(Get<IHintsController>().GetHintInformer(hall));
        Assert.Equal(finish - 300, friend.profile.planet.workers.Single(w => w.layer == 0).finishTime);
        Assert.Equal(4, job.Player.helpEnergy);
        Assert.Contains(friend.events, e => ((ChatEvent)e).chatMessage.actionCode == 8120);
    }

    [Fact]
    public void TheLastAttacksReplayPlaysToItsEnd()
    {
        // A random attack on the other player, ended as his buildings fall: its result goes to the stand-in.
        var battle = JobTests.Reply<RequestBattlePVPResponse>(() => Get<IGameManager>().RequestBattlePVP());
        JobTests.Reply<AttackResultPVPResponse>(DestroyAllBuildings);
        // Its replay, asked for by the battle's id.
        var info = JobTests.Reply<RequestBattleInfoResponse>(() => Get<IGameManager>().PlayReplay(battle.battleId));
        Assert.True(Get<IReplayManager>().IsPlayReplay);
        StartTests.Until(() => !Get<IReplayManager>().IsPlayReplay);

        Assert.Equal(0, info.status);
        Assert.Equal(other.userProfileStructure.profileId, info.userProfileStructure.profileId);
        Assert.Equal(info.attackResultPVPStructure.endBattleFrame, Get<IReplayManager>().CurrentPlayReplay.FrameEndButtle);
        Assert.Equal(info.attackResultPVPStructure.endBattleFrame, Get<IReplayManager>().FixedUpdateCount);
    }
}
