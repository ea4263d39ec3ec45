using System;
using System.Linq;
using generated.com.albevex.orbix.messages.server;
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.world.model.buildings;
using src.Interfaces;
using Xunit;

// Card jobs of the started host (upgrades, a defence building's weapon), run as JobTests runs them: the client's state and the stand-in's.
[Collection("Game statics")]
public class CardJobTests : IDisposable
{
    readonly JobTests job = new JobTests();

    public void Dispose()
    {
        job.Dispose();
    }

    static T Get<T>() => JobTests.Get<T>();

    [Fact]
    public void UpgradingAUnitTakesItsCardsAndCostOnBothSidesAndTooFewCardsAreRefused()
    {
        var deck = Get<IBattleDeckManager>();
        var root = RootModel.instance.rootContext;
        // Level 2 of unit 1 and of spell 1 take 20 cards each: 20 of the unit on both sides, 19 of the spell.
        deck.SetUnitCard(1, 20);
        deck.SetSpellCard(1, 19);
        job.Kept.planet.unitsCardCounts[1] = 20;
        job.Kept.planet.spellsCardCounts[1] = 19;
        // The battle cards window puts both in the deck, after units 0 and 2 of a new player's first cards; a deck card's info
        // button opens its card, whose upgrade button upgrades.
        root.WindowBattleCards.Init();
        root.WindowBattleCards.DeckItems.GetItem(1).OnClickInfo();
        JobTests.Reply<UpgradeUnitResponse>(root.WindowInfoCard.OnClickUpgrade);

        Assert.Equal(new[] { 2, 0, 1000 }, new[] { deck.GetUnitData(1).Level, deck.GetUnitCardCount(1), Get<UserProfileManager>().GetStored().ToServerArray()[0] });
        Assert.Equal(new[] { 2, 0, 1000 }, new[] { job.Kept.planet.unitsLevels[1], job.Kept.planet.unitsCardCounts[1], job.Kept.gold });

        root.WindowBattleCards.DeckItems.GetItem(3).OnClickInfo();
        Assert.Equal(4, root.WindowInfoCard.Status);
        root.WindowInfoCard.OnClickUpgrade();
        UnityEngine.EngineLoop.Run(60);

        Assert.Equal(new[] { 1, 19 }, new[] { deck.GetSpellData(1).Level, deck.GetSpellCardCount(1) });
        Assert.Equal(new[] { 1, 19 }, new[] { (int)job.Kept.planet.spellsLevels[1], job.Kept.planet.spellsCardCounts[1] });
    }

    [Fact]
    public void SelectingATowersWeaponKeepsItOnBothSidesAfterASecondLogin()
    {
        var planet = Get<IProfiles>().UserPlanet;
        var data = Get<IGameDataManager>().GetBuildingData<BuildingData>(201, 1);
        // An archer tower, built at once on the client; the stand-in's worker finishes now.
        data.BuildTimeM = 0;
        Get<ISectorUIManager>().TryBuildItem(new ShopItemContext { Data = data });
        var sector = Get<ISectorUIManager>().GetSelectedSector();
        JobTests.Reply<CreateBuildingResponse>(planet.TryBuyBuilding);
        job.Kept.planet.workers.Single(w => w.sectorId == sector.GetId()).finishTime = 0;
        var tower = (DefenseBuilding)sector.GetBuilding();
        StartTests.Until(() => tower.GetLevel() == 1);
        Assert.Equal(1, tower.GetWeaponId());
        // A card of the crossbow (weapon 4, the tower's second); the tower's change weapon window, the crossbow card's use button.
        Get<IBattleDeckManager>().SetWeaponCard(4, 1);
        planet.SetSelectedSector(sector);
        var window = RootModel.instance.rootContext.ChangeWeapon;
        window.Init(true);
        var crossbow = Enumerable.Range(0, window.CardItems.Count).Select(window.CardItems.GetItem).Single(c => !c.IsEmpty && c.weaponData.TypeID == 4);
        JobTests.Reply<SelectWeaponResponse>(crossbow.Use);

        Assert.Equal(4, tower.GetWeaponId());
        var kept = job.Kept.planet.buildingWeapons.Single();
        Assert.Equal(new[] { 0, sector.GetId(), 4 }, new int[] { kept.layer, kept.sectorId, kept.weaponId });

        job.SecondLogin();
        var again = (DefenseBuilding)Get<IProfiles>().UserPlanet.GetSector(sector.GetId()).GetBuilding();
        Assert.Equal(4, again.GetWeaponId());
    }
}
