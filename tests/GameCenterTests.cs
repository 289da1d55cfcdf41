/*
 * Checks the game-centre controller on a fresh data folder: sign-in, reporting an achievement and
 * a score, showing both lists, reading them back after a reload, and Setup clamping its four
 * sizes.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

public class GameCenterTests
{
    [Fact]
    public void SignsInReportsAndListsWhatIsKept()
    {
        using var play = new Play();
        Assert.True(Social.localUser.authenticated);
        // The fresh folder has nothing kept yet, so startup prints that no achievements were
        // found.
        Assert.Contains("Error: no achievements found", Engine.Printed);
        play.Do("send GameCenter UnlockAchievement 3\nsend GameCenter ReportScore 42 " + GameCenterController.leaderboardIDscore);
        Assert.True(play.Saw("Successfully reported achievement progress 3") && play.Saw("Reported score successfully"));
        Assert.True(play.Saw("banner: achievement 3 completed"));
        play.Do("send GameCenter ShowLeaderboard\nsend GameCenter ShowAchievements");
        Assert.True(play.Saw("  " + GameCenterController.leaderboardIDscore + " 42") && play.Saw("  3 100%"));
        // Each Show call counts as one visit this session.
        Assert.Equal(2, ObscuredPrefs.GetInt("gamecenter_visits_this_session"));

        play.Do("reload");
        Assert.True(play.Saw("Got 1 achievements") && play.Saw("Got 1 scores"));
    }

    [Fact]
    public void ReportScoreTestReachesBothLeaderboards()
    {
        using var play = new Play();
        play.Do("send GameCenter ReportScoreTest");
        Assert.True(play.Saw("score 8 reported to " + GameCenterController.leaderboardIDscore));
        Assert.True(play.Saw("score 18 reported to " + GameCenterController.leaderboardIDtotal));
    }

    [Fact]
    public void SetupClampsTheSizes()
    {
        var setup = new Setup(-0.5f, 1.5f, 0.25f, 2f, 7, -3);
        // The sizes are clamped to 0..1, so -0.5 becomes 0 and both 1.5 and 2 become 1, while es
        // and eb pass unchanged.
        Assert.Equal(new[] { 0f, 1f, 0.25f, 1f }, new[] { setup.w1, setup.w2, setup.h1, setup.h2 });
        Assert.Equal((7, -3), (setup.es, setup.eb));
        setup = new Setup(2f, -1f, -3f, 0.75f, 0, 0);
        Assert.Equal(new[] { 1f, 0f, 0f, 0.75f }, new[] { setup.w1, setup.w2, setup.h1, setup.h2 });
    }
}
