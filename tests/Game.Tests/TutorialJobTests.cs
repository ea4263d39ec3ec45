using System;
using System.Linq;
using generated.com.albevex.orbix.messages.server;
using generated.com.albevex.pvp.messages.battle.server;
using ru.albevex.orbix.attack;
using ru.albevex.orbix.network.Soket;
using ru.albevex.orbix.settings;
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
    // The duel's tacts come as fast as the client steps them.
    readonly JobTests job = new JobTests(s => s.Pvp.TactMs = 20);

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
    public void ANewPlayersTutorialRunsFromItsComicsThroughItsFightBuildsAndFirstDuelToItsFinish()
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
        var duel = Get<IProfiles>().CurrentPlanet;
        JobTests.Tap(duel.GetSector(0).GetBuilding().GetGameObject().transform);
        StartTests.Until(() => frames.FixedUpdateCount > 10);
        Assert.True(frames.FixedUpdateCount > 10);
        // The duel, as a new player wins it: whenever the mana is there, a swordsman's card (a scout's or a warrior's: the
        // archers' arrows are slow to reach) dropped on the own ground nearest the enemy's town hall, until the hall falls.
        var pvp = Root.AttackPVP;
        var terrain = Get<IAttackTerrainManager>();
        PvpEndBattle end = null;
        Get<IPvpConnection>().Subscribe<PvpEndBattle>(cmd => end = (PvpEndBattle)cmd);
        Func<int> sword = () => Enumerable.Range(0, pvp.AvailableCard.Count).Select(pvp.AvailableCard.GetItem).ToList()
            .FindIndex(c => c.isUnit && c.unitData.TypeID != 2 && c.ManaCost <= pvp.ManaCount && !c.ShowSwapCardAnim);
        for (int i = 0; i < 60 && end == null; i++)
        {
            StartTests.Until(() => end != null || sword() >= 0);
            if (end != null) break;
            pvp.AvailableCard.SelectItem(sword());
            JobTests.Tap(duel.GetSector(Enumerable.Range(0, 14).Last(terrain.IsPlayerTerrain)).transform);
        }
        Assert.Null(duel.GetSector(14).GetBuilding());
        Assert.Equal(new[] { 1, 10 }, new[] { end.battleResult, end.cups });
        // The win's chest in the first ship, kept by the stand-in with the cups.
        Assert.Equal(end.chestTypeId, job.Player.chests[0].chestTypeId);
        Assert.Equal(10, job.Kept.cups);
        // The victory screen's button goes home: the tutorial, with a chest won, asks for the player's name.
        JobTests.Reply<EnterAccount>(Root.Attack.EndBattle);
        EngineLoop.Run(3);
        Assert.IsType<TutorialStepChangeNameComix>(Get<ITutorialController>().GetCurrentState());
        Comic();
        Assert.Equal(TutorialStepsEnum.ChangeName, Step);
        Assert.Equal(MainMenuState.NameInputBox, Menu.CurrentState);
        Root.NameInputBox.Name = "Zed";
        JobTests.Reply<SetNameResponse>(Root.NameInputBox.OnSaveClick);
        Assert.Equal(TutorialStepsEnum.Finish, Step);
        Assert.Equal(new object[] { "Zed", Settings.COUNT_START_RENAME - 1 }, new object[] { job.Kept.name, job.Player.renameAct });

        // A start after the finish shows no tutorial; the chest waits in its ship.
        job.SecondLogin();
        EngineLoop.Run(3);
        Assert.False(Get<ITutorialController>().IsActive);
        Assert.DoesNotContain(new[] { Menu.Comix.GoodCharacter, Menu.Comix.BadCharacter, Menu.Comix.GoodCharacterBigBg, Menu.Comix.BadCharacterBigBg }, g => g.activeInHierarchy);
        Assert.Equal(end.chestTypeId, Get<IShipsManager>().GetShips()[0].typeId);
    }
}
