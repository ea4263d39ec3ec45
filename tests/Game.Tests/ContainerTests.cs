using generated.com.albevex.orbix.messages.server;
using ru.albevex.orbix.network;
using ru.albevex.orbix.settings;
using ru.albevex.orbix.world.managers;
using Xunit;

[Collection("Game statics")]
public class ContainerTests : System.IDisposable
{
    public ContainerTests()
    {
        // As in the scene, RootModel is awake before the context root is built.
        if (RootModel.instance == null)
            new UnityEngine.GameObject("RootModel").AddComponent<RootModel>();
    }

    public void Dispose()
    {
        Settings.IS_EDIT_MODE = false;
        MonoInjection.Container = null;
    }

    [Fact]
    public void MainResolvesOneGameManagerWithItsServicesInjectedOnce()
    {
        Settings.IS_EDIT_MODE = false;
        var container = new Main().container;

        var manager = (GameManager)container.Build<IGameManager>();

        Assert.Same(manager, container.Build<IGameManager>());
        var connection = container.Build<IConnection>();
        Assert.IsType<MainConnection>(connection);
        Assert.Same(connection, typeof(GameManager).GetProperty("MainConnection").GetValue(manager));
        // OnInject registered the listener exactly once: the first removal finds it, the second does not.
        Assert.True(connection.RemoveListener(typeof(LevelToLobbyDelay), manager.OnLevelToLobbyDelay));
        Assert.False(connection.RemoveListener(typeof(LevelToLobbyDelay), manager.OnLevelToLobbyDelay));
    }

    [Theory]
    [InlineData(true, typeof(EditModCheckBuyManager))]
    [InlineData(false, typeof(CheckBuyManager))]
    public void PurchaseCheckFollowsTheEditModeFlag(bool editMode, System.Type expected)
    {
        Settings.IS_EDIT_MODE = editMode;
        Assert.IsType(expected, new Main().container.Build<ICheckBuyManager>());
    }
}
