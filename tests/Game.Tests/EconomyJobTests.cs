using System;
using System.Linq;
using generated.com.albevex.orbix.messages.server;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.model.buildings;
using src.Interfaces;
using Xunit;

// Economy jobs of the started host (deck, move, shield, collect), run as JobTests runs them: the client's state and the stand-in's.
[Collection("Game statics")]
public class EconomyJobTests : IDisposable
{
    readonly JobTests job = new JobTests();

    public void Dispose()
    {
        job.Dispose();
    }

    static T Get<T>() => JobTests.Get<T>();

    [Fact]
    public void FillingTheBattleDeckSendsItsCardsToTheServer()
    {
        var deck = Get<IBattleDeckManager>();
        // A new player's first cards, one of units 0, 1 and 2 and of spell 1: the battle cards window's fill puts the units in
        // the first slots and the spell after them.
        JobTests.Reply<ModifyBattleDeckResponse>(deck.SetDeckItems);

        Assert.Equal(new[] { false, false, false, false, true }, deck.GetItems().Take(5).Select(i => i.IsEmpty));
        Assert.Equal(new[] { "0/0", "0/1", "0/2", "1/1" }, deck.GetItems().Take(4).Select(i => i.Type + "/" + i.TypeId));
        Assert.Equal(new[] { "0/0", "0/1", "0/2", "1/1" }, job.Kept.planet.battleDecks.Single().items.Select(i => i.deckType + "/" + i.typeId));
    }

    [Fact]
    public void MovingTheTownHallPutsItOnTheNewSectorOnBothSides()
    {
        var planet = Get<IProfiles>().UserPlanet;
        var ui = Get<ISectorUIManager>();
        var hall = planet.GetSector(0).GetBuilding();
        // The popup's move button on the selected hall, a tap on a free sector, which ends the move.
        planet.SetSelectedSector(planet.GetSector(0));
        ui.StartBuildingMove();
        var to = Enumerable.Range(1, planet.GetSectorsCount() - 1).Select(planet.GetSector).First(s => s.IsReadyForNewBuilding());
        planet.GetSector(0).MoveBuilding(to);
        planet.SetSelectedSector(to);
        JobTests.Reply<MoveBuildingResponse>(ui.FinishBuildingMove);

        Assert.Same(hall, to.GetBuilding());
        Assert.Null(planet.GetSector(0).GetBuilding());
        var kept = job.Kept.planet.sectors;
        Assert.Equal(-1, kept[0].buildingId);
        var at = kept.Single(s => s.id == to.GetId());
        Assert.Equal(new[] { 1, 0, 1 }, new int[] { at.categoryId, at.buildingId, at.buildingLevel });
    }

    [Fact]
    public void BuyingAShieldShowsItAndPaysForItOnBothSides()
    {
        var shield = Get<IProfiles>().UserPlanet.ShieldController;
        int gems = job.Kept.gem;
        // The shop's shield card.
        JobTests.Reply<BuyShieldResponse>(() => Get<ISectorUIManager>().TryBuildItem(new ShopItemContext { IsShieldCard = true, TypeID = 1 }));

        Assert.True(shield.IsViewShield);
        Assert.True(shield.IsLockShopCart(1));
        Assert.Equal(gems - 100, job.Kept.gem);
        Assert.Equal(job.Kept.gem, Get<IProfiles>().UserProfile.Gems);
        Assert.True(job.Kept.planet.shieldExpirationTime > 0);
    }

    [Fact]
    public void CollectingFromAFinishedGoldMineAddsTheServersAmount()
    {
        var planet = Get<IProfiles>().UserPlanet;
        var data = Get<IGameDataManager>().GetBuildingData<BuildingData>(101, 1);
        // Built at once on the client; the stand-in's worker finished an hour ago, and the mine produced since (200 gold).
        data.BuildTimeM = 0;
        Get<ISectorUIManager>().TryBuildItem(new ShopItemContext { Data = data });
        var sector = Get<ISectorUIManager>().GetSelectedSector();
        JobTests.Reply<CreateBuildingResponse>(planet.TryBuyBuilding);
        job.Kept.planet.workers.Single(w => w.sectorId == sector.GetId()).finishTime = GameServer.Now() - 3600;
        var mine = (ProductionBuilding)sector.GetBuilding();
        StartTests.Until(() => mine.GetLevel() == 1 && mine.GetStoredAmount() >= 1);
        // Room in the gold storage on both sides (a new player's is full).
        Get<UserProfileManager>().ChangeResourceValue(ResourceType.Gold, -500);
        int gold = job.Kept.gold -= 500;
        // A tap on the mine's collect tooltip.
        JobTests.Reply<CollectResourcesResponse>(mine.Collect);

        Assert.Equal(gold + 200, job.Kept.gold);
        Assert.Equal(job.Kept.gold, Get<UserProfileManager>().GetStored().ToServerArray()[0]);
    }
}
