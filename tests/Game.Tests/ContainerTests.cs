using generated.com.albevex.orbix.messages.server;
using ru.albevex.orbix.network;
using ru.albevex.orbix.settings;
using ru.albevex.orbix.world.managers;
using Xunit;

// The container that Main builds as scene 1 wakes, on the started host.
[Collection("Game statics")]
public class ContainerTests
{
    [Fact]
    public void MainResolvesOneGameManagerWithItsServicesInjectedOnce()
    {
        var job = new JobTests();
        try
        {
            var container = MonoInjection.Container;
            var manager = (GameManager)container.Build<IGameManager>();

            Assert.Same(manager, container.Build<IGameManager>());
            var connection = container.Build<IConnection>();
            Assert.IsType<MainConnection>(connection);
            Assert.Same(connection, typeof(GameManager).GetProperty("MainConnection").GetValue(manager));
            // OnInject registered the listener exactly once: the first removal finds it, the second does not.
            Assert.True(connection.RemoveListener(typeof(LevelToLobbyDelay), manager.OnLevelToLobbyDelay));
            Assert.False(connection.RemoveListener(typeof(LevelToLobbyDelay), manager.OnLevelToLobbyDelay));
        }
        finally
        {
            job.Dispose();
        }
    }

    [Theory]
    [InlineData(true, typeof(EditModCheckBuyManager))]
    [InlineData(false, typeof(CheckBuyManager))]
    public void PurchaseCheckFollowsTheEditModeFlag(bool editMode, System.Type expected)
    {
        // The host started with or without its edit mode option.
        Host.EditMode = editMode;
        var job = new JobTests();
        try
        {
            Assert.IsType(expected, JobTests.Get<ICheckBuyManager>());
        }
        finally
        {
            job.Dispose();
            Host.EditMode = Settings.IS_EDIT_MODE = false;
        }
    }
}
