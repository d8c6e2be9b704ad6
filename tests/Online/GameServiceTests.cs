using System.Linq;
using CytaVan.Core;
using GooglePlayGames;
using Xunit;

[Collection("Engine")]
public class GameServiceTests
{
    [Fact]
    public void ALevelsAchievement_AndAScore_ReachTheGameService()
    {
        Online.Start();
        GameServiceContext context = DonDestroyMonoSingleton<GameServiceContext>.Instance;
        Online.Frames(2);
        Assert.True(context.IsPlayerAuthenticated());

        // As the level's scene does when it starts, and the survival mode when it ends.
        context.ReportAchievment("ACHIEVEMENT_ID_QUIET_LAWN_2_3");
        context.ReportScore(73, "YOUR_LEADERBOARD_ID");
        Online.Frames(1);

        Assert.Equal(100.0, PlayGamesHost.Achievements["ACHIEVEMENT_ID_QUIET_LAWN_2_3"]);
        Assert.Equal(73, PlayGamesHost.Scores.Single(s => s.leaderboardID == "YOUR_LEADERBOARD_ID").value);
    }
}
