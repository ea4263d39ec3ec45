using System;
using System.Linq;
using generated.com.albevex.orbix.messages.server;
using ru.albevex.orbix.settings;
using Xunit;

// The settings window's jobs on the started host, against the servers' stand-in.
[Collection("Game statics")]
public class SettingsJobTests : IDisposable
{
    readonly JobTests job = new JobTests();

    public void Dispose()
    {
        job.Dispose();
    }

    [Fact]
    public void PickingALanguageTranslatesTheWindowTellsTheServerAndIsKeptAfterARestart()
    {
        var settings = RootModel.instance.rootContext.SettingsWindow;
        var kept = job.Player;
        // One flag per text table, named in the language in use.
        Assert.Equal(new[] { "English", "Russian" }, settings.Languages.Items.Select(f => f.LanguageName));
        var russian = settings.Languages.Items.Single(f => f.languageInternalName == "Russian");
        // The flag's button on the language page.
        var reply = JobTests.Reply<SetLangResponse>(russian.ChooseFlag);

        Assert.Equal(0, reply.status);
        Assert.NotEqual(MainMenuState.DialogWindow, MainMenuController.Instance.CurrentState);
        Assert.Same(russian, settings.CurrentLanguage);
        Assert.Equal("Русский", Localization.Get("LanguageRussian"));
        Assert.Equal((short)LanguageType.Russian, kept.lang);

        job.SecondLogin();
        Assert.Equal(LanguageType.Russian, JobTests.Get<IGameSettingsManager>().GetLanguage());
        Assert.Equal("Russian", Localization.language);
        Assert.Equal((short)LanguageType.Russian, kept.lang);
    }
}
