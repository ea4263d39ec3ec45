using ru.albevex.orbix.billing;
using ru.albevex.orbix.depend;
using ru.albevex.orbix.world.managers;
using Xunit;

// Purchases and sign-in on the started host: a payment ends unpaid, Google Play stays signed out.
[Collection("Game statics")]
public class BillingTests : System.IDisposable
{
    readonly JobTests job = new JobTests();

    public void Dispose()
    {
        job.Dispose();
    }

    [Fact]
    public void BuyingARenameEndsUnpaidAndGrantsNoRename()
    {
        // A player with no free rename left, at his next login.
        job.Player.renameAct = 0;
        job.SecondLogin();
        Assert.IsType<AndroidBilling>(JobTests.Get<IPlatformDependent>().Billing);
        var manager = JobTests.Get<IGameManager>();
        bool renamed = false;

        manager.Rename("Newname", () => renamed = true);
        UnityEngine.EngineLoop.Run(30);

        Assert.False(renamed);
        Assert.Equal(0, manager.RenameAct);
        Assert.NotEqual("Newname", job.Kept.name);
    }

    [Fact]
    public void GooglePlaySignInFromSettingsReportsNotConnected()
    {
        var settings = RootModel.instance.rootContext.SettingsWindow;

        settings.LoginGooglePlay();

        Assert.False(settings.GooglePlayConnected);
        Assert.False(UnityEngine.Social.localUser.authenticated);
    }
}
