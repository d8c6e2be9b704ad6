using Mivezo.Scene;
using Xunit;

[Collection("Engine")]
public class ScreenTests
{
    [Fact]
    public void EachScreenLoadsFromTheMainScene_AndBackGoesWhereItsSceneSays()
    {
        MenusHost.Start();
        MenusHost.Go<MainSceneController>();

        // Settings go back to the scene they came from.
        MenusHost.Go<SettingsSceneController>();
        Assert.Equal("SettingsScene", MenusHost.ActiveScene);
        MenusHost.Back();
        Assert.Equal("MainScene", MenusHost.ActiveScene);

        // The map always goes back to the main scene, even when reached from elsewhere.
        MenusHost.Go<SettingsSceneController>();
        MenusHost.Go<MapSceneController>();
        Assert.Equal("MapScene", MenusHost.ActiveScene);
        MenusHost.Back();
        Assert.Equal("MainScene", MenusHost.ActiveScene);

        MenusHost.Go<SurvivalMapSceneController>();
        Assert.Equal("SurvivalMapScene", MenusHost.ActiveScene);
        MenusHost.Back();
        Assert.Equal("MainScene", MenusHost.ActiveScene);

        // The mission screen and the boss choice have no Back of their own: Back leaves them be.
        MenusHost.Go<MissionSceneController>();
        MenusHost.Back();
        Assert.Equal("MissionScene", MenusHost.ActiveScene);
        MenusHost.Go<ChoseBossSceneController>();
        MenusHost.Back();
        Assert.Equal("ChoseBossScene", MenusHost.ActiveScene);
    }
}
