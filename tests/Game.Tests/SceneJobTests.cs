using System;
using System.Linq;
using generated.com.albevex.orbix.messages.client;
using generated.com.albevex.orbix.messages.pvp;
using generated.com.albevex.orbix.messages.server;
using ru.albevex.orbix.world.common;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.world.model.sectors;
using ru.albevex.orbix.attack;
using src.Interfaces;
using UnityEngine;
using Xunit;

// Jobs that reach what the host gives scene 1 (pages, prefabs, the core's effect, DebugService), run as JobTests runs them.
[Collection("Game statics")]
public class SceneJobTests : IDisposable
{
    readonly JobTests job;
    EnterAccount other;

    public SceneJobTests()
    {
        // A second player, logged in on the stand-in before the host starts.
        job = new JobTests(server => other = (EnterAccount)server.MainStub.Handle(new Login(), null)[0]);
        // The start's last step: the tutorial's first menu change, two frames after the windows are built.
        EngineLoop.Run(3);
    }

    public void Dispose()
    {
        job.Dispose();
    }

    static T Get<T>() => JobTests.Get<T>();

    static MainMenuController Menu => MainMenuController.Instance;

    [Fact]
    public void TheTopsWindowsPlayersTabShowsTheServersRating()
    {
        // The left menu's tops button, then the players' tab (the league tab it opens on loads none for a new player).
        Menu.ChangeState(MainMenuState.TopsWindow, true, true);
        var clanWindow = RootModel.instance.rootContext.ClanWindow;
        JobTests.Reply<GetTopResponse>(clanWindow.Tabs.GetItem(1).OnClickTab);
        StartTests.Until(() => clanWindow.TopPlayers.Count == 2);

        Assert.Equal(MainMenuState.TopsWindow, Menu.CurrentState);
        Assert.Equal(new[] { job.Kept.profileId, other.userProfileStructure.profileId }.OrderBy(x => x), clanWindow.TopPlayers.Items.Select(p => p.Id).OrderBy(x => x));
        Assert.Equal(job.Kept.profileId, clanWindow.TopPlayers.Items.Single(p => p.IsYou).Id);
    }

    [Fact]
    public void ThePlayerPopupsVisitLoadsHisPlanetAndTheVisitsAttackButtonAttacksIt()
    {
        var button = new PopUpBtnContext { Type = PopUpBtnContext.PopUpBtnType.PlayerVisit, id = other.userProfileStructure.profileId };
        JobTests.Reply<GetUserProfileSuccessed>(button.OnClick);
        StartTests.Until(() => Get<IGameManager>().GetCurrentState() == GameState.Visit);

        Assert.IsType<VisitPlanet>(Get<IProfiles>().CurrentPlanet);
        Assert.Equal(other.userProfileStructure.name, Get<IProfiles>().CurrentProfile.Name);
        Assert.Equal(MainMenuState.Visit, Menu.CurrentState);
        var battle = JobTests.Reply<RequestBattlePVPResponse>(UnityEngine.Object.FindObjectOfType<AttacVisitBtnInfo>().OnClick);
        Assert.Equal(other.userProfileStructure.profileId, battle.enemyProfile.profileId);
        Assert.True(Get<IAttackManager>().IsInAttack);
    }

    [Fact]
    public void ACancelConfirmationGoesBackFromItsBackgroundAndRunsItsActionFromItsConfirmButton()
    {
        var dialog = RootModel.instance.rootContext.DialogWindow;
        bool confirmed = false;
        // From the main menu.
        Menu.ChangeState(MainMenuState.Start, true, false);
        Menu.ShowCancelConfirmation("Leave the clan?", "You lose your troops.", () => confirmed = true);
        Assert.Equal("Leave the clan?", dialog.Title);
        // A tap on the dialog's background goes back.
        Menu.DialogWindow.GetComponentInChildren<BackDialogBtn>().OnClick();
        Assert.Equal(MainMenuState.Start, Menu.CurrentState);
        Assert.False(confirmed);

        // Opened again, under the debug window; back to it, and confirmed.
        Menu.ShowCancelConfirmation("Leave the clan?", "You lose your troops.", () => confirmed = true);
        Menu.ShowDebug();
        Assert.False(Menu.DialogWindow.activeSelf);
        Assert.True(Menu.IsStateInStackCall(MainMenuState.DialogWindow));
        Menu.Back();
        Assert.True(Menu.DialogWindow.activeSelf);
        dialog.OnConfirmButtonClick();

        Assert.True(confirmed);
        Assert.Equal(MainMenuState.Start, Menu.CurrentState);
        Assert.False(Menu.DialogWindow.activeSelf);
        // The last entry is never popped.
        Menu.Back();
        Assert.Equal(MainMenuState.Start, Menu.CurrentState);
    }

    [Fact]
    public void TheAttackNotificationOpensASecondAfterItIsAskedFor()
    {
        var page = Menu.GetGeneratePages(GenerateMenuPage.AttackNotification);
        Assert.False(page.activeSelf);
        Menu.LoadAttackNotification();
        EngineLoop.Run(5, 0.1f);
        Assert.False(page.activeSelf);
        EngineLoop.Run(6, 0.1f);

        Assert.True(page.activeSelf);
        Assert.Equal(MainMenuState.AttackNotification, Menu.CurrentState);
    }

    [Fact]
    public void ALoggedExceptionReachesTheServerAsACrashLog()
    {
        Debug.LogException(new InvalidOperationException("boom"));
        StartTests.Until(() => job.Player.crashLogs.Count > 0);

        Assert.Contains("InvalidOperationException: boom", job.Player.crashLogs.Single());
        // The job helper has it too, and would fail the job on it.
        Assert.Contains("InvalidOperationException: boom", job.exceptions.Single());
        job.exceptions.Clear();
    }
}
