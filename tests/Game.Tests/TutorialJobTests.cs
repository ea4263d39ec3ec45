using System;
using System.Linq;
using generated.com.albevex.orbix.messages.server;
using ru.albevex.orbix.attack;
using ru.albevex.orbix.input.manager;
using ru.albevex.orbix.input.manager.adapters;
using ru.albevex.orbix.tutorial;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.world.model.buildings;
using ru.albevex.orbix.world.utils;
using src.PopupSrc;
using UnityEngine;
using Xunit;

// A new player's tutorial on the started host, step by step through the steps' own handlers, against the servers' stand-in.
[Collection("Game statics")]
public class TutorialJobTests : IDisposable
{
    readonly JobTests job = new JobTests();

    public void Dispose()
    {
        job.Dispose();
    }

    static T Get<T>() => JobTests.Get<T>();

    static MainMenuController Menu => MainMenuController.Instance;

    static RootContext Root => RootModel.instance.rootContext;

    static TutorialStepsEnum Step => Get<ITutorialController>().GetCurrentState().GetStepType();


    // A tap on the comic's background (the one shown), then on a popup button (NGUI sends OnClick).
    static void Comic()
    {
        EngineLoop.Run(1);
        (Menu.Comix.GoodCharacterBigBg.activeSelf ? Menu.Comix.GoodCharacterBigBg : Menu.Comix.BadCharacterBigBg).GetComponent<ComixBgOnClick>().OnClick();
    }

    static void Tap<T>() where T : PopupButtonBase
    {
        Menu.popupManager.Show();
        PlanetJobTests.Tap(Menu.popupManager.GetComponentInChildren<T>(true));
    }

    // The popup's finish now and its dialog's button.
    static void FinishNow()
    {
        Tap<PopupButtonFinishNow>();
        JobTests.Reply<BoostUpgradeResponse>(Root.DialogWindow.OnSingleButtonClick);
    }

    // The left menu's shop button, the card the tutorial's arrow shows, the popup's confirm and finish now: built on both sides.
    void BuildFromShop(BuildingType type)
    {
        Menu.ChangeState(MainMenuState.Shop, true, true);
        var card = Root.Shop.CurrenrPage.Items.Items.Single(i => i.IsShowArrow);
        card.OnClickBtn();
        JobTests.Reply<CreateBuildingResponse>(Tap<PopupButtonConfirmNewBuilding>);
        FinishNow();
        Assert.Equal(1, Get<IProfiles>().UserPlanet.GetBuilding(type).GetLevel());
        Assert.Contains(job.Kept.planet.sectors, s => PlanetHelper.GetUniqueBuildingId(s.buildingId, s.categoryId) == type.BuildingTypeId && s.buildingLevel == 1);
    }

    [Fact]
    public void ANewPlayersTutorialRunsFromItsComicsThroughItsFightAndBuildsToItsFirstDuel()
    {
        // The start's last step: the tutorial's first menu change, two frames after the windows are built.
        EngineLoop.Run(3);
        Assert.Equal(TutorialStepsEnum.Comix2, Step);
        Comic();
        Comic();
        Comic();
        BuildFromShop(BuildingType.ArcherTower);
        Assert.Equal(TutorialStepsEnum.Comix7, Step);
        // The scripted fight: a unit dropped at the tower, which shoots it down.
        Comic();
        Assert.Equal(TutorialStepsEnum.Attack, Step);
        for (int i = 0; i < 3 && Step == TutorialStepsEnum.Attack; i++) StartTests.Until(() => Step != TutorialStepsEnum.Attack);
        Assert.Equal(TutorialStepsEnum.Comix8, Step);
        Assert.Empty(Get<ITargetManager>().GetAllEnemyUnits());
        Comic();
        Comic();
        // The town hall's popup upgrade button, its window's upgrade button, then finish now.
        var planet = Get<IProfiles>().UserPlanet;
        planet.SetSelectedSector(planet.GetSector(0));
        Tap<PopupButtonUpgrade>();
        JobTests.Reply<UpgradeBuildingResponse>(Root.BuildingInfoWindow.OnClickUpgrade);
        FinishNow();
        Assert.Equal(TutorialStepsEnum.UpdateTownHall, Step);
        Comic();
        BuildFromShop(BuildingType.WoodFarm);
        BuildFromShop(BuildingType.WoodStorage);
        // What the builds spent, on both sides: the tower's, the hall's, the sawmill's and the storage's prices.
        Assert.Equal(2, job.Kept.planet.sectors[0].buildingLevel);
        Assert.Equal(new[] { 50, 0 }, new[] { job.Kept.gold, job.Kept.wood });
        Assert.Equal(new[] { job.Kept.gold, job.Kept.wood }, new[] { Get<UserProfileManager>().GetStored().ToServerArray()[0], Get<UserProfileManager>().GetStored().ToServerArray()[4] });
        Comic();
        Comic();
        // The left menu's attack button and the attack menu's duel button.
        Menu.ChangeState(MainMenuState.AttackMenu, true, true);
        EngineLoop.Run(1);
        Menu.GetGeneratePages(GenerateMenuPage.AttackMenu).transform.Find("WindowBg/btnPvp/btn").GetComponent<AttackRandomPlanetButtonInformer>().OnClick();
        if (Menu.CurrentState == MainMenuState.DialogWindow) Root.DialogWindow.OnCancelButtonClick();
        StartTests.Until(() => Get<IGameManager>().GetCurrentState() == GameState.Attack);
        Assert.Equal(TutorialStepsEnum.FirstAttack, Step);
        // The duel stops on its tenth frame with the tutorial's card picked; a tap by the own town hall plays it (a unit or a
        // spell: the dealt cards' order follows the battle's seed) and the duel goes on.
        var frames = Get<ISpawnUnitManager>();
        StartTests.Until(() => frames.FixedUpdateCount == 10);
        EngineLoop.Run(30);
        Assert.Equal(10, frames.FixedUpdateCount);
        Assert.Equal(1, Root.AttackPVP.AvailableCard.SelectedIndex);
        var tap = Camera.main.WorldToScreenPoint(Get<IProfiles>().CurrentPlanet.GetSector(0).GetBuilding().GetGameObject().transform.position);
        Get<IInputManager>().GetAdapter<SelectionAdapter>().ProcessEvent(new InputEvent(InputCommand.Click, tap));
        StartTests.Until(() => frames.FixedUpdateCount > 10);
        Assert.True(frames.FixedUpdateCount > 10);
    }
}
