using System.Reflection;
using ru.albevex.orbix.network;
using ru.albevex.orbix.settings;
using UnityEngine;
using Xunit;

// The menu controller and the root model as the engine runs them: Awake, Start, Update and coroutines
// driven by frames, and a window's context shown on a label through its binding.
[Collection("Game statics")]
public class EngineAndBindingTests : System.IDisposable
{
    readonly MainMenuController menu;
    readonly GameObject root;

    public EngineAndBindingTests()
    {
        EngineLoop.Reset();
        Settings.IS_EDIT_MODE = false;
        RootModel.instance = null;
        menu = new GameObject("MainMenuController").AddComponent<MainMenuController>();
        foreach (FieldInfo f in typeof(MainMenuController).GetFields(BindingFlags.Instance | BindingFlags.Public))
            if (f.FieldType == typeof(GameObject) && f.GetValue(menu) == null)
            {
                var child = new GameObject(f.Name);
                child.AddComponent<UISprite>();
                f.SetValue(menu, child);
            }
        menu.RegisterDebug(new GameObject("DebugWindow"));
        menu.popupManager = menu.gameObject.AddComponent<src.PopupSrc.PopupManager>();
        menu.popupManager.buttonPrototypes = new GameObject[0];
        root = new GameObject("RootModel");
        root.AddComponent<RootModel>().view = root.AddComponent<NguiRootContext>();
        var container = new Main().container;
        container.Bind<IConnection>().AsSingle<WindowTests.MainRecording>();
        container.Bind<IClanConnection>().AsSingle<WindowTests.ClanRecording>();
    }

    public void Dispose()
    {
        RootModel.instance = null;
        MonoInjection.Container = null;
        EngineLoop.Reset();
    }

    [Fact]
    public void RegisteredPageWarmsUpThenHidesAndTheAttackNotificationOpensASecondLater()
    {
        // Awake made it the instance; the first frame starts it and the root model.
        Assert.Same(menu, MainMenuController.Instance);
        EngineLoop.Step(0.1f);
        var page = new GameObject("AttackNotification");
        menu.RegisterWindow(GenerateMenuPage.AttackNotification, page);
        menu.SetIsLoaded();

        // The page gets one active frame to set itself up, then hides.
        EngineLoop.Step(0.1f);
        Assert.True(page.activeSelf);
        EngineLoop.Step(0.1f);
        Assert.False(page.activeSelf);

        // The attack notification opens a second after it is asked for.
        menu.LoadAttackNotification();
        EngineLoop.Run(5, 0.1f);
        Assert.False(page.activeSelf);
        EngineLoop.Run(6, 0.1f);
        Assert.True(page.activeSelf);
        Assert.Equal(MainMenuState.AttackNotification, menu.CurrentState);
    }

    [Fact]
    public void CancelConfirmationShowsItsTitleOnTheDialogLabelAndConfirmRunsTheAction()
    {
        var title = new GameObject("Title");
        title.transform.parent = root.transform;
        var label = title.AddComponent<UILabel>();
        title.AddComponent<NguiTextBinding>().Path = "DialogWindow.Title";
        // In the first frame the label's binding starts and RootModel sets the root context on the view.
        EngineLoop.Step(0.1f);
        menu.SetIsLoaded();
        menu.ChangeState(MainMenuState.Start, true, false);

        bool confirmed = false;
        menu.ShowCancelConfirmation("Leave the clan?", "You lose your troops.", () => confirmed = true);
        Assert.Equal("Leave the clan?", label.text);
        Assert.Equal(MainMenuState.DialogWindow, menu.CurrentState);

        RootModel.instance.rootContext.DialogWindow.OnConfirmButtonClick();
        Assert.True(confirmed);
        Assert.Equal(MainMenuState.Start, menu.CurrentState);
    }
}
