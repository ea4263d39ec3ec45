using System;
using System.Linq;
using generated.com.albevex.orbix.messages.server;
using generated.com.albevex.orbix.messages.structures;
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
    public void AMovedGoldMineAndTowerKeepTheirCollectorAndWeaponOnBothSidesAndAtTheNextLogin()
    {
        // A gold mine that has produced for an hour and an archer tower with its second weapon, on the stand-in at the next login.
        var planet = Get<IProfiles>().UserPlanet;
        var free = Enumerable.Range(1, planet.GetSectorsCount() - 1).Select(planet.GetSector).Where(s => s.IsReadyForNewBuilding()).Select(s => (byte)s.GetId()).ToList();
        var kept = job.Kept.planet;
        foreach (var (id, category) in new[] { (free[0], 1), (free[1], 2) })
        {
            var s = kept.sectors.Single(x => x.id == id);
            s.categoryId = (byte)category; s.buildingId = 1; s.buildingLevel = 1;
        }
        kept.resourceCollectors = new[] { new ResourceCollector { sectorId = free[0], lastUpdate = GameServer.Now() - 3600 } };
        kept.buildingWeapons = new[] { new BuildingWeapon { sectorId = free[1], weaponId = 4 } };
        job.SecondLogin();
        planet = Get<IProfiles>().UserPlanet;
        var ui = Get<ISectorUIManager>();
        // For each, the popup's move button on the selected building, a tap on a free sector (the tower's is the mine's old one),
        // which ends the move.
        foreach (var (from, to) in new[] { (free[0], free[2]), (free[1], free[0]) })
        {
            var building = planet.GetSectorById(from).GetBuilding();
            planet.SetSelectedSector(planet.GetSectorById(from));
            ui.StartBuildingMove();
            planet.GetSectorById(from).MoveBuilding(planet.GetSectorById(to));
            planet.SetSelectedSector(planet.GetSectorById(to));
            JobTests.Reply<MoveBuildingResponse>(ui.FinishBuildingMove);
            Assert.Same(building, planet.GetSectorById(to).GetBuilding());
            Assert.Equal(-1, kept.sectors.Single(s => s.id == from).buildingId);
        }

        job.SecondLogin();
        planet = Get<IProfiles>().UserPlanet;
        Assert.Equal(free[2], kept.resourceCollectors.Single().sectorId);
        Assert.True(((ProductionBuilding)planet.GetSectorById(free[2]).GetBuilding()).GetStoredAmount() >= 200);
        Assert.Equal(4, ((DefenseBuilding)planet.GetSectorById(free[0]).GetBuilding()).GetWeaponId());
        Assert.Equal(new[] { free[0] }, kept.buildingWeapons.Select(w => w.sectorId));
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
