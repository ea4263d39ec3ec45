using System;
using System.Linq;
using generated.com.albevex.orbix.messages.server;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.model;
using src.Interfaces;
using Xunit;

// Economy jobs of the started host (deck, move), run as JobTests runs them: the client's state and the stand-in's.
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
        // A new player has no cards; with one card of unit 1 the battle cards window's fill puts it in the first slot.
        deck.SetUnitCard(1, 1);
        JobTests.Reply<ModifyBattleDeckResponse>(deck.SetDeckItems);

        Assert.Equal(new[] { false, true }, deck.GetItems().Take(2).Select(i => i.IsEmpty));
        Assert.Equal(new[] { 0, 1 }, new[] { deck.GetItems()[0].Type, deck.GetItems()[0].TypeId });
        var kept = job.Kept.planet.battleDecks.Single().items.Single();
        Assert.Equal(new[] { 0, 1 }, new int[] { kept.deckType, kept.typeId });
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
}
