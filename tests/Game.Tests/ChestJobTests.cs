using System;
using System.Linq;
using generated.com.albevex.orbix.messages.client;
using generated.com.albevex.orbix.messages.pvp;
using generated.com.albevex.orbix.messages.server;
using generated.com.albevex.orbix.messages.structures;
using generated.com.albevex.orbix.model;
using ru.albevex.orbix.network;
using ru.albevex.orbix.world.actions;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.model;
using Xunit;

// Chests, ships and the daily shop of the started host, run as JobTests runs them: the client's state and the stand-in's.
[Collection("Game statics")]
public class ChestJobTests : IDisposable
{
    readonly JobTests job;
    GameServer server;

    public ChestJobTests()
    {
        job = new JobTests(s => server = s);
    }

    public void Dispose()
    {
        job.Dispose();
    }

    static T Get<T>() => JobTests.Get<T>();

    StubMain.Player Kept => job.Player;

    static int[] ClientCards()
    {
        var deck = Get<IBattleDeckManager>();
        return deck.GetUnitCardCounts().Concat(deck.GetSpellCardCounts()).Concat(deck.GetWeaponCardCounts()).ToArray();
    }

    int[] KeptCards => job.Kept.planet.unitsCardCounts.Concat(job.Kept.planet.spellsCardCounts).Concat(job.Kept.planet.weaponsCardCounts).ToArray();

    [Fact]
    public void AWonChestOpensAfterItsTimeAndItsCardsAreCountedOnBothSides()
    {
        var root = RootModel.instance.rootContext;
        // A random attack on a second player (the attack button's action); its end reports a star as BattleStats does; the
        // home button logs in again.
        server.MainStub.Handle(new Login(), null);
        var battle = JobTests.Reply<RequestBattlePVPResponse>(() => Get<IActionManager>().RunAction<TryLoadPlanetRandom>());
        var won = JobTests.Reply<AttackResultPVPResponse>(() => Get<IConnection>().SendMessage(new AttackResultPVE { attackResult = new AttackResultPVPStructure { battleId = battle.battleId, starsCount = 1 } }, null));
        Assert.Equal(0, won.chestTypeId);
        JobTests.Reply<EnterAccount>(Get<IGameManager>().Reconnect);
        StartTests.Until(() => StartTests.loaded);
        root.ShipsBoard.Init();
        var ship = root.ShipsBoard.Items.GetItem(0);
        Assert.Equal((int)ShipsBoard.shipStatus.notFly, ship.Status);

        // The ship starts its flight (the info window's button, which in the tutorial also boosts it at once); its time is
        // then over on both sides (each side's clock), and a tap on the ship opens it.
        JobTests.Reply<OpenChestResponse>(() => Get<IShipsManager>().StartFlight(0));
        Assert.True(Kept.chests[0].openFinishTime > GameServer.Now());
        Get<IShipsManager>().GetShips()[0].serverFinishTime = Get<IGameManager>().GetCurrentTime() - 1;
        Kept.chests[0].openFinishTime = GameServer.Now() - 1;
        root.ShipsBoard.Init();
        var opened = JobTests.Reply<CollectChestResponse>(ship.OnClick);

        Assert.Equal(0, opened.status);
        Assert.Equal(6, opened.chest.unitCards.Sum() + opened.chest.spellCards.Sum() + opened.chest.weaponCards.Sum());
        // The chest's six beside a new player's four first cards.
        Assert.Equal(4 + 6, KeptCards.Sum());
        Assert.Equal(KeptCards, ClientCards());
        Assert.Null(Kept.chests[0]);
        Assert.True(Get<IShipsManager>().GetShips()[0].isEmpty);
    }

    [Fact]
    public void TheStarsChestIsRefusedUnderTenStarsAndTakenAtTen()
    {
        var board = RootModel.instance.rootContext.ShipsBoard;
        var chest = MainMenuController.Instance.GetGeneratePages(GenerateMenuPage.AttackMenu).GetComponentInChildren<ShipStarsItemViewBinding>(true);
        // The missions page asks for its list when it loads; a login sent before the answer would lose it with the session.
        StartTests.Until(() => !RootModel.instance.rootContext.MissionWin.IsLoading);
        foreach (int stars in new[] { 9, 10 })
        {
            // A login with the stars kept (the home button), then the attack menu's board and a tap on its stars chest.
            job.Kept.stars = stars;
            JobTests.Reply<EnterAccount>(Get<IGameManager>().Reconnect);
            StartTests.Until(() => board.starCount == stars);
            MainMenuController.Instance.ChangeState(MainMenuState.AttackMenu, true, true);
            if (stars == 9)
            {
                chest.OnClick();
                Assert.Equal(Localization.Get("NotificationGet10Stars"), MainMenuController.Instance.MessageLabelPsition.GetComponentsInChildren<UILabel>().Last().text);
                Assert.Equal(9, job.Kept.stars);
            }
        }
        var reply = JobTests.Reply<CollectChestResponse>(chest.OnClick);

        Assert.Equal(0, reply.status);
        Assert.Equal(new[] { 0, 0 }, new[] { job.Kept.stars, Get<IProfiles>().CurrentProfile.Stars });
        Assert.NotEqual(0, KeptCards.Sum());
        Assert.Equal(KeptCards, ClientCards());
    }

    [Fact]
    public void BuyingTheDailyResourceTakesItsGoldAndGivesWhatFitsOnBothSides()
    {
        var shop = RootModel.instance.rootContext.WindowChestShop;
        var offer = Get<IDailyItemsManager>().GoldForRec;
        // Room for half the offer in its resource's storage on both sides (a new player's is full).
        var kept = typeof(UserProfileStructure).GetField(ResourceType.FromInt(offer.Id).ToString().ToLower());
        Get<UserProfileManager>().ChangeResourceValue(ResourceType.FromInt(offer.Id), -offer.Count / 2);
        kept.SetValue(job.Kept, (int)kept.GetValue(job.Kept) - offer.Count / 2);
        int gold = job.Kept.gold, had = (int)kept.GetValue(job.Kept);
        // The shop's window, then the resource offer's button and the dialog's buy button (in the cancel button's place).
        MainMenuController.Instance.ChangeState(MainMenuState.WindowChestShop);
        int price = shop.RecForGoldPrice;
        // Its chest slots: the chest for sale at town hall level 1 and the two that level 2 opens.
        Assert.Equal(new[] { 0, 1, 2 }, Enumerable.Range(0, 3).Select(i => shop.ChestItems.GetItem(i).data.ChestType));
        shop.OnClickRec();
        JobTests.Reply<BuyDailyItemResponse>(RootModel.instance.rootContext.DialogWindow.OnCancelButtonClick);

        Assert.Equal(10, price);
        // The half that fits.
        Assert.Equal(new[] { gold - price, had + offer.Count / 2 }, new[] { job.Kept.gold, (int)kept.GetValue(job.Kept) });
        var u = job.Kept;
        Assert.Equal(new[] { u.gold, u.fish, u.bread, u.meat, u.wood, u.stone, u.iron }, Get<UserProfileManager>().GetStored().ToServerArray());
        Assert.Equal(1, Kept.daily.resourceBuyCount);
        Assert.Equal(2 * price, shop.RecForGoldPrice);
    }
}
