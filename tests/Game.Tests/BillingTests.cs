using ru.albevex.orbix.billing;
using ru.albevex.orbix.depend;
using ru.albevex.orbix.settings;
using ru.albevex.orbix.world.managers;
using Xunit;

[Collection("Game statics")]
public class BillingTests : System.IDisposable
{
    public BillingTests()
    {
        // As in the scene, RootModel is awake before the context root is built.
        if (RootModel.instance == null)
            new UnityEngine.GameObject("RootModel").AddComponent<RootModel>();
    }

    public void Dispose()
    {
        MonoInjection.Container = null;
    }

    [Fact]
    public void BuyingARenameEndsUnpaidAndGrantsNoRename()
    {
        Settings.IS_EDIT_MODE = false;
        var container = new Main().container;
        Assert.IsType<AndroidBilling>(container.Build<IPlatformDependent>().Billing);
        var manager = container.Build<IGameManager>();
        bool renamed = false;

        manager.Rename("Newname", () => renamed = true);

        Assert.False(renamed);
        Assert.Equal(0, manager.RenameAct);
    }

    [Fact]
    public void GooglePlaySignInFromSettingsReportsNotConnected()
    {
        var settings = new SettingsWindowContext();

        settings.LoginGooglePlay();

        Assert.False(settings.GooglePlayConnected);
        Assert.False(UnityEngine.Social.localUser.authenticated);
    }
}
