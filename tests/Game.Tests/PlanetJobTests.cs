using System;
using System.Linq;
using System.Reflection;
using generated.com.albevex.orbix.messages.client;
using generated.com.albevex.orbix.messages.server;
using ru.albevex.orbix.external.models;
using ru.albevex.orbix.network;
using ru.albevex.orbix.tutorial;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.world.model.buildings;
using src.Interfaces;
using src.PopupSrc;
using Xunit;

// Jobs on the own planet (upgrade cancel and boost, sector swap, obstacles, islands, the core) on the started host,
// run as JobTests runs them: the client's state and the stand-in's.
[Collection("Game statics")]
public class PlanetJobTests : IDisposable
{
    readonly JobTests job = new JobTests();

    public void Dispose()
    {
        job.Dispose();
    }

    static T Get<T>() => JobTests.Get<T>();

    static int[] ClientResources() => Get<UserProfileManager>().GetStored().ToServerArray();

    int[] KeptResources() => new[] { job.Kept.gold, job.Kept.fish, job.Kept.bread, job.Kept.meat, job.Kept.wood, job.Kept.stone, job.Kept.iron };

    // The same change of a resource on both sides (room in a new player's full storages, or more to spend).
    void Change(ResourceType type, int delta)
    {
        Get<UserProfileManager>().ChangeResourceValue(type, delta);
        var kept = ResourceMap.FromServerArray(KeptResources());
        kept[type] += delta;
        var a = kept.ToServerArray();
        job.Kept.gold = a[0]; job.Kept.fish = a[1]; job.Kept.bread = a[2]; job.Kept.meat = a[3]; job.Kept.wood = a[4]; job.Kept.stone = a[5]; job.Kept.iron = a[6];
    }

    // A tap on a popup button (NGUI sends it OnClick).
    internal static void Tap(PopupButtonBase button) => typeof(PopupButtonBase).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(button, null);

    [Fact]
    public void AnUpgradeBoostedAndAnotherCancelledFromThePopupLeaveTheSameGemsAndResourcesOnBothSides()
    {
        // A new player begins the tutorial at its first step (the first comic; this version skips step 1).
        Assert.Equal(TutorialStepsEnum.Comix2, Get<ITutorialController>().GetCurrentState().GetStepType());
        // Past the tutorial, which lets only its own buttons into the popup.
        typeof(TutorialController).GetMethod("FinishTutorial", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Get<ITutorialController>(), null);
        var planet = Get<IProfiles>().UserPlanet;
        var popup = MainMenuController.Instance.popupManager;
        var dialog = RootModel.instance.rootContext.DialogWindow;
        // The town hall's upgrade (10 minutes, 3 gems by the client's price) finished from the popup and its dialog.
        planet.SetSelectedSector(planet.GetSector(0));
        var hall = Get<ISectorUIManager>().GetBuilding();
        JobTests.Reply<UpgradeBuildingResponse>(() => Assert.True(hall.TryStartUpgrade()));
        popup.Show();
        Tap(popup.GetComponentInChildren<PopupButtonFinishNow>(true));
        JobTests.Reply<BoostUpgradeResponse>(dialog.OnSingleButtonClick);

        Assert.Equal(2, hall.GetLevel());
        Assert.Equal(2, job.Kept.planet.sectors[0].buildingLevel);
        Assert.Equal(497, job.Kept.gem);
        Assert.Equal(job.Kept.gem, Get<IProfiles>().UserProfile.Gems);

        // The gold storage's upgrade cancelled from the popup and its dialog: half its cost comes back.
        Change(ResourceType.Wood, 1000);
        planet.SetSelectedSector(planet.GetSector(1));
        var storage = Get<ISectorUIManager>().GetBuilding();
        JobTests.Reply<UpgradeBuildingResponse>(() => Assert.True(storage.TryStartUpgrade()));
        popup.Show();
        Tap(popup.GetComponentInChildren<PopupButtonCancel>(true));
        JobTests.Reply<CancelUpgradeBuildingResponse>(dialog.OnConfirmButtonClick);

        Assert.Equal(BuildingState.Ready, storage.GetState());
        Assert.False(Get<IBuilderManager>().IsBusy);
        Assert.DoesNotContain(job.Kept.planet.workers, w => w.layer == 0);
        Assert.Equal(700, job.Kept.wood);
        Assert.Equal(KeptResources(), ClientResources());
    }

    [Fact]
    public void ABuildingWhileTheBuilderIsBusyIsRefusedOnBothSides()
    {
        var planet = Get<IProfiles>().UserPlanet;
        var ui = Get<ISectorUIManager>();
        var data = Get<IGameDataManager>();
        ui.TryBuildItem(new ShopItemContext { Data = data.GetBuildingData<BuildingData>(101, 1) });
        JobTests.Reply<CreateBuildingResponse>(planet.TryBuyBuilding);
        // The wood farm's card while the mine is built: the popup's confirm offers to free the builder (free with a
        // minute left) and sends nothing; the stand-in refuses the same command.
        int offered = -1;
        ui.OnUnsufficientBuilder += gems => offered = gems;
        ui.TryBuildItem(new ShopItemContext { Data = data.GetBuildingData<BuildingData>(106, 1) });
        var sector = ui.GetSelectedSector();
        planet.TryBuyBuilding();
        var reply = JobTests.Reply<CreateBuildingResponse>(() => Get<IConnection>().SendMessage(new CreateBuilding { sectorId = (byte)sector.GetId(), categoryId = 1, buildingId = 6 }));

        Assert.Equal(0, offered);
        Assert.True(sector.IsPrototype);
        Assert.Equal(2, reply.status);
        Assert.Equal(-1, job.Kept.planet.sectors.Single(s => s.id == sector.GetId()).buildingId);
        Assert.Equal(KeptResources(), ClientResources());
    }

    [Fact]
    public void SwappingTwoSectorsKeepsTheClientsOrderOnTheServerAndAtTheNextLogin()
    {
        var planet = Get<IProfiles>().UserPlanet;
        // The town hall dragged onto the free sector two places on; the drag's end sends the layer's ids in their new order.
        planet.SwapSectorsSequence(planet.GetSector(0), planet.GetSector(2), 1);
        var ids = planet.GetSectorsIds(0);
        JobTests.Reply<MoveSectorsResponse>(() => Get<IConnection>().SendMessage(new MoveSectors { layer = 0, sectorsIds = ids }));

        Assert.Equal(new[] { 1, 2, 0 }, ids.Take(3));
        Assert.Equal(ids, job.Kept.planet.sectors.Select(s => (int)s.id));
        job.SecondLogin();
        Assert.Equal(ids, Get<IProfiles>().UserPlanet.GetSectorsIds(0));
        Assert.Equal(BuildingType.TownHall, Get<IProfiles>().UserPlanet.GetSector(2).GetBuilding().GetBuildingType());
    }

    [Fact]
    public void ObstaclesAreRemovedCancelledAndBoostedWithTheirCostTimeRewardAndExperience()
    {
        // A player whose town hall is at level 2 (its camp reaches the obstacles beside the first one), 23 experience short of
        // level 2's 50.
        job.Kept.planet.sectors[0].buildingLevel = 2;
        job.Kept.experience = 23;
        job.SecondLogin();
        var planet = Get<IProfiles>().UserPlanet;
        var ui = Get<ISectorUIManager>();
        Change(ResourceType.Wood, -100);
        Change(ResourceType.Stone, -100);
        // The tree right of the camp (10 s): the removal dialog's button; it ends on both sides.
        planet.SetSelectedSector(planet.GetSector(3));
        JobTests.Reply<RemoveObstacleResponse>(() => ui.GetObstacle().TryStartDestruction());
        Assert.True(Get<IBuilderManager>().IsBusy);
        job.Kept.planet.workers.Single(w => w.sectorId == 3).finishTime = GameServer.Now();
        StartTests.Until(() => !Get<IBuilderManager>().IsBusy);
        Assert.Null(planet.GetSector(3).GetObstacle());
        // The stone left of it (10 minutes): started and cancelled (half the cost back), started again and finished now
        // for the gems the popup's finish-now shows.
        planet.SetSelectedSector(planet.GetSector(25));
        JobTests.Reply<RemoveObstacleResponse>(() => ui.GetObstacle().TryStartDestruction());
        JobTests.Reply<CancelRemoveObstacleResponse>(ui.CancelObstacleDestruction);
        Assert.NotNull(planet.GetSector(25).GetObstacle());
        Assert.False(Get<IBuilderManager>().IsBusy);
        JobTests.Reply<RemoveObstacleResponse>(() => ui.GetObstacle().TryStartDestruction());
        int price = ui.GetGemBuildTimePrice();
        JobTests.Reply<BoostRemoveObstacleResponse>(() => ui.BoostProcess(price));

        Assert.Equal(3, price);
        Assert.Null(planet.GetSector(25).GetObstacle());
        Assert.False(Get<IBuilderManager>().IsBusy);
        Assert.Equal(new[] { 0, 0, 2 }, new[] { 3, 25, 4 }.Select(id => (int)job.Kept.planet.sectors[id].obstacle));
        Assert.DoesNotContain(job.Kept.planet.workers, w => w.layer == 0);
        // 100 + 200 - 100 + 200 gold taken; 5 wood and 10 stone given; sqrt(10) + sqrt(600) experience, which reach level 2
        // and show its banner; 3 gems.
        Assert.Equal(new[] { 1600, 905, 910 }, new[] { job.Kept.gold, job.Kept.wood, job.Kept.stone });
        Assert.Equal(KeptResources(), ClientResources());
        Assert.Equal(23 + 27, job.Kept.experience);
        Assert.Equal(new[] { 2, 0 }, new[] { Get<UserProfileManager>().GetLevel(), Get<UserProfileManager>().GetExperience() });
        Assert.Equal("2", UnityEngine.Object.FindObjectOfType<NewLevelBanner>().levelLabel.text);
        Assert.Equal(497, job.Kept.gem);
        Assert.Equal(job.Kept.gem, Get<IProfiles>().UserProfile.Gems);
    }

    [Fact]
    public void AnIslandIsBoughtAndUpgradedOnBothSidesAndShownAtTheNextLogin()
    {
        var planet = Get<IProfiles>().UserPlanet;
        var deck = Get<IBattleDeckManager>();
        Assert.Equal(1, job.Kept.planet.islandsLevel);
        // The shop's island card puts the prototype on the first free place; the popup's confirm buys it (500 gold).
        Get<ISectorUIManager>().TryBuildItem(new ShopItemContext { IsIslandCard = true });
        JobTests.Reply<BuyIslandResponse>(planet.TryBuyIsland);
        Assert.Equal(1500, job.Kept.gold);
        var island = job.Kept.planet.islandsLayer1.Single(s => s != null);
        // Its card's upgrade with the 20 cards and 2000 gold that level 2 takes, the rest given on both sides.
        deck.AddIslandCard(20);
        job.Kept.planet.islandsCardCount = 20;
        Change(ResourceType.Gold, 500);
        JobTests.Reply<UpgradeIslandsResponse>(() => Assert.True(deck.TryUpgradeIsland(deck.GetIslandData())));

        Assert.Equal(new[] { 2, 2 }, new int[] { Get<UserProfileManager>().GetIslandLevel(), job.Kept.planet.islandsLevel });
        Assert.Equal(new[] { 0, 0 }, new[] { deck.GetIslandCardCount(), job.Kept.planet.islandsCardCount });
        Assert.Equal(KeptResources(), ClientResources());
        Assert.Equal(job.Kept.experience, Get<UserProfileManager>().GetExperience());
        job.SecondLogin();
        Assert.Equal(1, Get<IProfiles>().UserPlanet.GetIslandsCount());
        Assert.Equal(island.id, Get<IProfiles>().UserPlanet.GetIsland(Array.IndexOf(job.Kept.planet.islandsLayer1, island)).GetId());
        Assert.Equal(2, Get<UserProfileManager>().GetIslandLevel());
    }

    [Fact]
    public void ActivatingTheCoreTakesItsPriceAndKeepsItsTime()
    {
        var core = Get<IProfiles>().UserPlanet.Core;
        // The core's activation dialog's button: 1000 gold at town hall level 1.
        var reply = JobTests.Reply<ActivateCoreResponse>(core.TryStartCoreActivation);

        Assert.Equal(0, reply.status);
        Assert.Equal(1000, job.Kept.gold);
        Assert.Equal(KeptResources(), ClientResources());
        Assert.InRange(job.Kept.planet.lastActivateCoreTime, core.LastActiveTime - 2, core.LastActiveTime + 2);
        job.SecondLogin();
        Assert.Equal(job.Kept.planet.lastActivateCoreTime, Get<IProfiles>().UserPlanet.Core.LastActiveTime);
    }
}
