using System;
using System.Linq;
using generated.com.albevex.orbix.messages.client;
using generated.com.albevex.orbix.messages.mission;
using generated.com.albevex.orbix.messages.pvp;
using generated.com.albevex.orbix.messages.server;
using generated.com.albevex.orbix.messages.structures;
using generated.com.albevex.pvp.messages.battle.server;
using ru.albevex.orbix.attack;
using ru.albevex.orbix.network;
using ru.albevex.orbix.network.Soket;
using ru.albevex.orbix.world.actions;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.model;
using UnityEngine;
using Xunit;

// Battles from the enemy planet's load to their result, on the started host against the servers' stand-in.
[Collection("Game statics")]
public class BattleJobTests : IDisposable
{
    readonly JobTests job;
    GameServer server;

    public BattleJobTests()
    {
        job = new JobTests(s => server = s);
    }

    public void Dispose()
    {
        job.Dispose();
    }

    static T Get<T>() => JobTests.Get<T>();

    [Fact]
    public void ARandomAttackWithTwoUnitsDeployedRunsToItsResultOnBothSides()
    {
        // A second player on the stand-in, with 50 cups and 2000 gold: his town hall holds 1000, a gold storage the rest.
        var other = ((EnterAccount)server.MainStub.Handle(new Login(), null)[0]).userProfileStructure;
        other.cups = 50;
        other.gold = 2000;
        other.planet.sectors[1].categoryId = 1;
        other.planet.sectors[1].buildingId = 2;
        other.planet.sectors[1].buildingLevel = 1;
        job.Kept.cups = 100;
        var deck = Get<IBattleDeckManager>();
        // A card of each unit type (counted by id from 0, as a profile's card counts come) in the deck.
        deck.SetUnitCard(0, 0);
        deck.SetUnitCard(1, 1);
        deck.SetUnitCard(2, 1);
        JobTests.Reply<ModifyBattleDeckResponse>(deck.SetDeckItems);
        int gold = job.Kept.gold;
        // The attack button's action pays the teleport and asks for a random enemy.
        JobTests.Reply<RequestBattlePVPResponse>(() => Assert.True(Get<IActionManager>().RunAction<TryLoadPlanetRandom>()));
        Assert.Equal(gold - 100, job.Kept.gold);
        Assert.True(Get<IAttackManager>().IsInAttack);
        // The home planet's town hall is no target on the enemy's planet.
        Assert.Null(Get<ITargetManager>().GetTownhallBuilding(false));

        // A tap over the storage for each unit card, as the touch reaches the battle's input handler.
        AttackResultPVPResponse reply = null;
        Get<IConnection>().AddListener(typeof(AttackResultPVPResponse), cmd => reply = (AttackResultPVPResponse)cmd);
        var attack = RootModel.instance.rootContext.Attack;
        var storage = Get<IProfiles>().CurrentPlanet.GetSector(1).GetBuilding();
        JobTests.DropUnits(storage.GetGameObject().transform, 2);
        Assert.Equal(new[] { 2, 2 }, new[] { attack.AvailableUnits.GetItem(0).Count, attack.AvailableUnits.GetItem(1).Count });
        // The units fight in the frame loop until all is destroyed or the attack's time is up.
        for (int i = 0; i < 8 && reply == null; i++) StartTests.Until(() => reply != null);

        // Every building fell: three stars, a win's cups go from the defender to the attacker; the storage's loot share (a
        // fifth of its 1000 gold) goes to the attacker, whose hall and gold storage hold room for it.
        var stats = Get<IBattleStats>();
        Assert.Equal(0, storage.GetCurrentHP());
        Assert.Equal(3, stats.Stars);
        Assert.Equal(stats.Stars, job.Kept.stars);
        Assert.Equal(10, stats.CupsEarned);
        Assert.Equal(new[] { 110, 40 }, new[] { job.Kept.cups, other.cups });
        Assert.Equal(200, Get<IAttackManager>().GetBattleStatus(true).battleStatusStructure.lootedResources[0].resources[0]);
        Assert.Equal(new[] { 2100, 1800 }, new[] { job.Kept.gold, other.gold });
        // A late hit on the fallen storage, as a shot in flight lands, counts no second kill.
        int killed = stats.GetKillBuildingsHP();
        storage.SetDamage(1);
        Assert.Equal(killed, stats.GetKillBuildingsHP());

        // A second login shows the cups and the gold; the player now has no card, so none is in his deck.
        Array.Clear(job.Kept.planet.unitsCardCounts, 0, job.Kept.planet.unitsCardCounts.Length);
        Array.Clear(job.Kept.planet.spellsCardCounts, 0, job.Kept.planet.spellsCardCounts.Length);
        job.Kept.planet.battleDecks = new[] { new BattleDeck { id = 0, items = new DeckItem[0] } };
        job.SecondLogin();
        Assert.Equal(110, Get<IProfiles>().UserProfile.Cups);
        Assert.Equal(2100, Get<UserProfileManager>().GetStored().ToServerArray()[0]);

        // With nothing to deploy, another random attack ends by itself at once, long before its three minutes are up.
        reply = null;
        Get<IConnection>().AddListener(typeof(AttackResultPVPResponse), cmd => reply = (AttackResultPVPResponse)cmd);
        JobTests.Reply<RequestBattlePVPResponse>(() => Assert.True(Get<IActionManager>().RunAction<TryLoadPlanetRandom>()));
        StartTests.Until(() => reply != null);
        Assert.NotNull(reply);
        Assert.Equal(0, Get<IBattleStats>().Stars);
    }

    [Fact]
    public void ADuelFromTheAttackMenusButtonEndsWithTheResultOfItsBattleAndTheAttacksAfterItAreNoDuels()
    {
        // A player past the tutorial (he has renamed himself), at his next login; the attack menu's duel button.
        job.Player.renameAct--;
        job.SecondLogin();
        var root = RootModel.instance.rootContext;
        PvpEndBattle end = null;
        Get<IPvpConnection>().Subscribe<PvpEndBattle>(cmd => end = (PvpEndBattle)cmd);
        Action duel = () =>
        {
            end = null;
            MainMenuController.Instance.ChangeState(MainMenuState.AttackMenu, true, true);
            UnityEngine.Object.FindObjectOfType<AttackRandomPlanetButtonInformer>().OnClick();
            StartTests.Until(() => Get<IAttackManager>().IsInAttack);
            Assert.True(Get<IAttackManager>().IsPVP);
            // The town hall's generator gives a mana a second, in a duel after other battles as in the first.
            float start = Time.time;
            int mana = root.AttackPVP.ManaCount;
            StartTests.Until(() => Time.time >= start + 3);
            Assert.InRange(root.AttackPVP.ManaCount - mana, 1, 3);
            // The duel's leave button, confirmed: the battle ends and its final status goes to the PvP server.
            root.AttackPVP.EndBattle();
            root.DialogWindow.OnConfirmButtonClick();
            StartTests.Until(() => end != null);
        };
        duel();

        // No town hall was hit on either side: a draw.
        Assert.Equal(new[] { 0, 0 }, Get<IAttackManager>().GetBattleStatus(true).battleStatusStructure.points);
        Assert.Equal(new[] { 0, 0 }, new[] { end.battleResult, end.cups });
        Assert.Equal(0, root.AttackPVP.CupsResult);
        Assert.Equal(0, job.Kept.cups);

        // Home (the result screen's button), then a second player's visit from his popup and the visit page's attack
        // button: an attack with its starting mana, not a duel.
        var other = ((EnterAccount)server.MainStub.Handle(new Login(), null)[0]).userProfileStructure;
        job.Kept.cups = 20;
        JobTests.Reply<EnterAccount>(root.Attack.EndBattle);
        JobTests.Reply<GetUserProfileSuccessed>(new PopUpBtnContext { Type = PopUpBtnContext.PopUpBtnType.PlayerVisit, id = other.profileId }.OnClick);
        StartTests.Until(() => Get<IGameManager>().GetCurrentState() == GameState.Visit);
        JobTests.Reply<RequestBattlePVPResponse>(UnityEngine.Object.FindObjectOfType<AttacVisitBtnInfo>().OnClick);
        Assert.False(Get<IAttackManager>().IsPVP);
        Assert.Equal(10, root.AttackPVP.ManaCount);
        // Left with no star: its result goes to the stand-in, which gives the defeat's cups to the defender.
        JobTests.Reply<AttackResultPVPResponse>(() => { root.Attack.EndBattle(); root.DialogWindow.OnConfirmButtonClick(); });
        Assert.Equal(new[] { 15, 5 }, new[] { job.Kept.cups, other.cups });

        // Home, another duel, home, then the missions page's first mission: an attack too, whose result the stand-in
        // takes when it is left.
        JobTests.Reply<EnterAccount>(root.Attack.EndBattle);
        duel();
        JobTests.Reply<EnterAccount>(root.Attack.EndBattle);
        JobTests.Reply<StartMissionResponse>(MissionJobTests.OpenMissions().Missions.GetItem(0).Attack);
        Assert.False(Get<IAttackManager>().IsPVP);
        Assert.Equal(10, root.AttackPVP.ManaCount);
        var mission = JobTests.Reply<AttackResultMissionResponse>(() => { root.Attack.EndBattle(); root.DialogWindow.OnConfirmButtonClick(); });
        Assert.Equal(0, mission.status);
        // A second login shows the cups the visit's attack cost.
        job.SecondLogin();
        Assert.Equal(15, Get<IProfiles>().UserProfile.Cups);
    }

    [Fact]
    public void TheLastDuelsReplayPlaysToItsEnd()
    {
        // A duel, left a little after the frame of the first tact that carries the bot's deploy.
        var frames = Get<ISpawnUnitManager>();
        PvpTact deploy = null;
        // (A tact's action 3 is a unit's spawn: the bot's step may also send an emote, or play a spell with no target and nothing.)
        Get<IPvpConnection>().Subscribe<PvpTact>(cmd => { if (deploy == null && ((PvpTact)cmd).pvpActions.Any(a => BitConverter.ToInt32(a.actions, 0) == 3)) deploy = (PvpTact)cmd; });
        RootModel.instance.rootContext.WindowPvpBet.LoadPvpPlanet(BattleType.DUEL);
        // The battle's frames keep pace with the stand-in's tacts; the bot deploys within 12 seconds.
        for (int i = 0; i < 12 && deploy == null; i++) StartTests.Until(() => deploy != null);
        // A tact's actions run on frame (tact + 2) * 25 + 30; a group's units come 10 frames apart.
        int frame = (deploy.tactNum + 2) * 25 + 30 + 40;
        StartTests.Until(() => frames.FixedUpdateCount >= frame);
        int units = Get<ITargetManager>().GetAllEnemyUnits().Count;
        Assert.NotEqual(0, units);
        RootModel.instance.rootContext.AttackPVP.EndBattle();
        RootModel.instance.rootContext.DialogWindow.OnConfirmButtonClick();
        StartTests.Until(() => !Get<IAttackManager>().IsInAttack);
        var pvp = Get<IPvpConnectionController>();
        long battleId = pvp.BattleId;

        // The last replay's button asks the PvP server for the battle it kept: its tacts deploy the bot's units again.
        PvpBattleTacts replay = null;
        Get<IPvpConnection>().Subscribe<PvpBattleTacts>(cmd => replay = (PvpBattleTacts)cmd);
        // The debug window's button, which shows the battle's id.
        MainMenuController.Instance.ShowDebug();
        EngineLoop.Step(1f / 30f);
        UnityEngine.Object.FindObjectOfType<PlayLastReplayBtn>().OnClick();
        StartTests.Until(() => replay != null && Get<IAttackManager>().IsInAttack);
        Assert.True(pvp.IsPlayReplay);
        Assert.Equal(battleId, replay.battleId);
        Assert.Equal(deploy.pvpActions[0].actions, replay.tacts[deploy.tactNum].pvpActions[0].actions);
        for (int i = 0; i < 4 && frames.FixedUpdateCount < frame; i++) StartTests.Until(() => frames.FixedUpdateCount >= frame);
        Assert.Equal(units, Get<ITargetManager>().GetAllEnemyUnits().Count);
        // It plays on until the attack's time is up or a town hall falls.
        for (int i = 0; i < 8 && Get<IAttackManager>().IsInAttack; i++) StartTests.Until(() => !Get<IAttackManager>().IsInAttack);

        Assert.False(pvp.IsPlayReplay);
        Assert.Equal(6, RootModel.instance.rootContext.AttackPVP.AttackPhase);
    }

    [Fact]
    public void ARevengeOpensTheAttackersPlanetAndIsRefusedWhileHisShieldIsUp()
    {
        // A second player attacks the host's player and ends the attack; then he buys a shield.
        var other = (EnterAccount)server.MainStub.Handle(new Login(), null)[0];
        var battle = (RequestBattlePVPResponse)server.MainStub.Handle(new RequestBattlePVPById { stringId = job.Kept.profileId.ToString() }, other.sessionKey)[0];
        server.MainStub.Handle(new AttackResultPVP { attackResult = new AttackResultPVPStructure { battleId = battle.battleId } }, other.sessionKey);
        server.MainStub.Handle(new BuyShield { type = 1 }, other.sessionKey);
        // The revenge (GameManager.LoadRevengePlanet: no window of the game calls it) is refused with its message.
        var refused = JobTests.Reply<AttackAgressorPlanetPVPResponse>(() => Get<IGameManager>().LoadRevengePlanet(other.userProfileStructure.profileId));
        StartTests.Until(() => MainMenuController.Instance.CurrentState == MainMenuState.DialogWindow);
        Assert.Equal(42, refused.status);
        Assert.Equal(Localization.Localize("RevengeUnablePlanetShieldMessage"), RootModel.instance.rootContext.DialogWindow.Description);
        Assert.NotEqual(GameState.Attack, Get<IGameManager>().GetCurrentState());

        // With his shield down, it opens his planet for the attack.
        server.MainStub.players[other.userProfileStructure.profileId].profile.planet.shieldExpirationTime = 0;
        var revenge = JobTests.Reply<AttackAgressorPlanetPVPResponse>(() => Get<IGameManager>().LoadRevengePlanet(other.userProfileStructure.profileId));
        StartTests.Until(() => Get<IGameManager>().GetCurrentState() == GameState.Attack);
        Assert.Equal(0, revenge.status);
        Assert.IsType<EnemyPlanet>(Get<IProfiles>().CurrentPlanet);
        Assert.Equal(other.userProfileStructure.profileId, Get<IProfiles>().CurrentProfile.ProfileId);
    }

    [Fact]
    public void ARandomAttackWithNoOtherPlayerIsRefused()
    {
        int gold = job.Kept.gold;
        var reply = JobTests.Reply<RequestBattlePVPResponse>(() => Get<IActionManager>().RunAction<TryLoadPlanetRandom>());
        StartTests.Until(() => MainMenuController.Instance.CurrentState == MainMenuState.DialogWindow);

        Assert.Equal(34, reply.status);
        Assert.Equal(Localization.Localize("NoFindEnemy"), RootModel.instance.rootContext.DialogWindow.Description);
        Assert.NotEqual(GameState.Attack, Get<IGameManager>().GetCurrentState());
        // The teleport is paid on both sides, as the client pays it before it asks.
        Assert.Equal(gold - 100, job.Kept.gold);
        Assert.Equal(job.Kept.gold, Get<UserProfileManager>().GetStored().ToServerArray()[0]);
    }
}
